// Stands in for the native section engine's managed wrappers: the section creator. From a section macro code and
// its data array (index order as in the macro classes of NorroRex.ModelObjects.Sections) it computes the plate
// segments as mid-lines with thicknesses, the section polygon, rolled necks and default design parameters.
// Plain geometry: corner radii are not drawn, and no design checks are computed.
using System.Globalization;
using NorroRex.WrappedConstants;

namespace NorroRex.ManagedWrappers
{
    public static class mcDPSSectionCreator
    {
        /// <summary>
        /// Impossible dimensions give a section whose geometry check fails, with the reasons in problems. The section
        /// is centred on its bounding box, x across and y up; a rotated copy is mirrored in x.
        /// </summary>
        public static mcDPSSection Create(int macroCode, float[] data, string name, eShapingMethod shapingMethod, string origin, SectionType sectionType, eThicknessToleranceType thicknessTolerance, bool createRotatedCopy, float fy, ref string problems, List<ImStiffener> stiffeners)
        {
            var s = new Draft { Stiffeners = stiffeners };
            float[] d = data;
            double[] F(double x0, double x1, double t) => new[] { x0, x1, t };
            // Cold-formed C and Z: plates 0 bottom flange, 1 web, 2 top flange; slots 0 top edge, 1 top flange, 2-3 web, 4 bottom flange, 5 bottom edge.
            int[] czSlots = { -2, 2, 1, 1, 0, -1 };
            (eSectionShape shape, string label) = (eSectionShape.SectionShape_FreeForm, "");
            switch (macroCode)
            {
                case 1 when s.Pos(d, 0, 1, 2, 3):
                    s.Flanged(d[0], F(-d[1] / 2, d[1] / 2, d[3]), F(-d[1] / 2, d[1] / 2, d[3]), new double[] { 0, d[2] }, d[4]);
                    (shape, label) = (eSectionShape.SectionShape_ParallelFlanged_I, "I");
                    break;
                case 101 when s.Pos(d, 0, 1, 2, 3, 4, 5):
                    s.Flanged(d[2], F(-d[0] / 2, d[0] / 2, d[1]), F(-d[4] / 2, d[4] / 2, d[5]), new double[] { 0, d[3] }, 0);
                    (shape, label) = (eSectionShape.SectionShape_Welded_I, "I");
                    break;
                case 16 when s.Pos(d, 0, 1, 2, 3):
                    s.Flanged(d[0], F(-d[1] / 2, d[1] / 2, d[2]), null, new double[] { 0, d[3] }, d[4]);
                    label = "T";
                    break;
                case 115 when s.Pos(d, 0, 1, 2, 3):
                    s.Flanged(d[2], F(-d[0] / 2, d[0] / 2, d[1]), null, new double[] { 0, d[3] }, 0);
                    label = "T";
                    break;
                case 3 when s.Pos(d, 0, 1, 2, 3):
                    s.Flanged(d[0], null, F(0, d[1], d[3]), new double[] { d[2] / 2, d[2] }, d[4]);
                    (shape, label) = (eSectionShape.SectionShape_HotRolled_L, "L");
                    break;
                case 7 when s.Pos(d, 0, 1, 2, 3):
                    s.Flanged(d[0], F(0, d[1], d[3]), F(0, d[1], d[3]), new double[] { d[2] / 2, d[2] }, d[4]);
                    (shape, label) = (eSectionShape.SectionShape_HotRolled_U, "U");
                    break;
                case 119 when s.Pos(d, 0, 1, 2, 3, 4, 5):
                    s.Flanged(d[0], F(0, d[1] + d[2], d[3]), F(0, d[1] + d[4], d[5]), new double[] { d[1] / 2, d[1] }, 0);
                    (shape, label) = (eSectionShape.SectionShape_U, "U");
                    break;
                case 102 when s.Pos(d, 0, 1, 2, 3, 4, 5, 6):
                    s.Flanged(d[0], F(-d[1] / 2, d[1] / 2, d[3]), F(-d[1] / 2, d[1] / 2, d[4]), new double[] { -(d[2] + d[5]) / 2, d[5], (d[2] + d[6]) / 2, d[6] }, 0);
                    (shape, label) = (eSectionShape.SectionShape_Welded_Box, "Box");
                    break;
                case 4 or 21 when s.Pos(d, 0, 1, 2):
                case 11 or 20 when s.Pos(d, 0, 1):
                    (double h, double b, double t) = macroCode is 4 or 21 ? (d[0], d[1], d[2]) : (d[0], d[0], d[1]);
                    s.Flanged(h, F(-b / 2, b / 2, t), F(-b / 2, b / 2, t), new[] { -(b - t) / 2, t, (b - t) / 2, t }, 0);
                    (shape, label) = (eSectionShape.SectionShape_RHS, h == b ? "SHS" : "RHS");
                    break;
                case 8 or 19 when s.Pos(d, 0, 1):
                    s.Tube(d[0], d[1]);
                    (shape, label) = (eSectionShape.SectionShape_CHS, "CHS");
                    break;
                case 10 when s.Pos(d, 0, 1):
                case 22 when s.Pos(d, 0):
                    s.Path(new[] { new Pt(0, -d[0] / 2), new Pt(0, d[0] / 2) }, macroCode == 10 ? d[1] : d[0], "w");
                    (shape, label) = (eSectionShape.SectionShape_Plate, macroCode == 10 ? "FL" : "SQ");
                    break;
                case 113 when s.Pos(d, 0, 1, 2):
                    s.Path(new[] { new Pt(d[2] / 2, d[0]), new Pt(d[2] / 2, d[2] / 2), new Pt(d[1], d[2] / 2) }, d[2], "wb");
                    (shape, label) = (eSectionShape.SectionShape_L, "L");
                    break;
                case 122 when s.Pos(d, 0, 1, 2, 3):
                case 123 when s.Pos(d, 0, 1, 2, 3):
                    double y = (d[0] - d[3]) / 2, x2 = (macroCode == 122 ? -1 : 1) * (d[2] - d[3] / 2);
                    s.Path(new[] { new Pt(x2, -y), new Pt(0, -y), new Pt(0, y), new Pt(d[1] - d[3] / 2, y) }, d[3], "bwt", czSlots);
                    (shape, label) = macroCode == 122 ? (eSectionShape.SectionShape_Z, "Z") : (eSectionShape.SectionShape_C, "C");
                    break;
                // Sigma and zeta: a C or a Z whose web, between its vertical parts A1 (top) and A2 (bottom), is pressed towards the
                // top flange's side by slopes at A degrees to the flanges, D1 and D2 deep; stiffener slots 0 top edge, 1-2 flanges, 3 bottom edge.
                case 124 when s.Pos(d, 0, 1, 2, 3, 5, 6, 7, 8):
                case 125 when s.Pos(d, 0, 1, 2, 3, 5, 6, 7, 8, 9):
                    double tan = Math.Tan(d[7] * Math.PI / 180), d2 = d[macroCode == 124 ? 8 : 9], yw = (d[0] - d[3]) / 2, x1 = macroCode == 124 ? d[2] - d[3] / 2 : d[3] / 2 - d[2];
                    s.Check(d[7] < 90 && d[5] + d[6] + (d[8] + d2) * tan < d[0], "the web insertion is higher than the web");
                    s.Path(new[] { new Pt(x1, -yw), new Pt(0, -yw), new Pt(0, d[6] - d[0] / 2), new Pt(d2, d[6] - d[0] / 2 + d2 * tan), new Pt(d[8], d[0] / 2 - d[5] - d[8] * tan),
                        new Pt(0, d[0] / 2 - d[5]), new Pt(0, yw), new Pt(d[1] - d[3] / 2, yw) }, d[3], "bwwwwwt", -2, 6, 0, -1);
                    label = macroCode == 124 ? "Sigma" : "Zeta";
                    break;
                // Omega: a top part B wide on webs (H over all with flat legs), legs A long at a degrees to the webs, turned outwards; slots
                // 0 and 7 the legs' ends, 1-2 the left web, 3-4 the top part, 5-6 the right web. An edge stiffener at slot 0 or 7 is
                // that foot itself (its first fold the leg), so the leg is not drawn there.
                case 126 when s.Pos(d, 0, 1, 2, 3, 5):
                    double xw = (d[1] - d[3]) / 2, yo = (d[0] - d[3]) / 2, lx = d[2] * Math.Sin(d[5] * Math.PI / 180), ly = d[2] * Math.Cos(d[5] * Math.PI / 180);
                    int f0 = stiffeners.ElementAtOrDefault(0) is mEdgeStiffener ? 1 : 0, f7 = stiffeners.ElementAtOrDefault(7) is mEdgeStiffener ? 1 : 0;
                    s.Path(new[] { new Pt(-xw - lx, ly - yo), new Pt(-xw, -yo), new Pt(-xw, yo), new Pt(xw, yo), new Pt(xw, -yo), new Pt(xw + lx, ly - yo) }.Skip(f0).Take(6 - f0 - f7).ToArray(),
                        d[3], "bwtwb".Substring(f0, 5 - f0 - f7), -1, 1 - f0, 1 - f0, 2 - f0, 2 - f0, 3 - f0, 3 - f0, -2);
                    label = "Omega";
                    break;
                // Maltese crosses: a welded I crossed at mid-height by a sideways I (H2 wide), or by its right half only (H2 from the web's centre line).
                case 110 or 111 when s.Pos(d, 0, 1, 2, 3, 4, 5, 6, 7):
                    s.Flanged(d[0], F(-d[2] / 2, d[2] / 2, d[3]), F(-d[2] / 2, d[2] / 2, d[3]), new double[] { 0, d[1] }, 0);
                    s.Arms(d[5], d[6], d[7], macroCode == 110 ? new double[] { -d[4] / 2, d[4] / 2 } : new double[] { d[4] });
                    label = macroCode == 110 ? "Maltese" : "HalfMaltese";
                    break;
                case 112 when s.Pos(d, 0, 1, 2, 3, 4):
                    s.Flanged(d[0] + d[3], F(-d[1] / 2, d[1] / 2, d[3]), null, new double[] { -(d[2] + d[4]) / 2, d[4], (d[2] + d[4]) / 2, d[4] }, 0);
                    label = "PI";
                    break;
                // Q: a box whose top flange spans the webs, on a wider bottom flange that reaches C past the right web.
                case 116 when s.Pos(d, 0, 1, 2, 3, 4, 5):
                    double xo = d[2] / 2 + d[5];
                    s.Flanged(d[0] + d[4], F(-xo, xo, d[3]), F(xo + d[6] - d[1], xo + d[6], d[4]), new double[] { -(d[2] + d[5]) / 2, d[5], (d[2] + d[5]) / 2, d[5] }, 0);
                    label = "Q";
                    break;
                // Slanted I: the top flange meets the web at A degrees on its left, B12 of it (along the flange) past the web's right face.
                case 118 when s.Pos(d, 0, 1, 2, 3, 4, 5, 6):
                    double sn = Math.Sin(d[6] * Math.PI / 180), xr = d[7] * sn + d[3] / 2;
                    s.Flanged(d[2], F(xr - d[0] * sn, xr, d[1]), F(-d[4] / 2, d[4] / 2, d[5]), new double[] { 0, d[3] }, 0, 1 / Math.Tan(d[6] * Math.PI / 180));
                    label = "I";
                    break;
                case 114 when s.Pos(d, 0):
                    s.Tube(d[0], d[0] / 2);
                    label = "RD";
                    break;
                case 1 or 101 or 16 or 115 or 3 or 7 or 119 or 102 or 4 or 21 or 11 or 20 or 8 or 19 or 10 or 22 or 113 or 122 or 123 or 124 or 125 or 126 or 110 or 111 or 112 or 116 or 118 or 114:
                    break; // a non-positive dimension, already reported
                default:
                    throw new NotSupportedException($"Section macro code {macroCode} is not modelled by the section engine stand-in.");
            }
            s.Check(s.SlotsUsed || stiffeners.All(x => x == null), "this section takes no stiffeners");
            var result = new mcDPSSection
            {
                DBSection = new mDBSection { Name = name, Type = sectionType, SubType = label, Origin = origin, Parameters = string.Join("x", data.Select(v => v.ToString(CultureInfo.InvariantCulture))) },
                Stiffeners = stiffeners,
            };
            if (s.Problems.Count > 0)
            {
                problems = result.Problems = "Impossible dimensions: " + string.Join("; ", s.Problems) + ".";
                return result;
            }
            bool cold = macroCode is 19 or 20 or 21 or 113 or 122 or 123 or 124 or 125 or 126, welded = macroCode is 101 or 102 or 115 or 119 or 110 or 111 or 112 or 116 or 118;
            var buckling = cold ? PlateBucklingType.SectionDrafter_PlateCalcEff : welded ? PlateBucklingType.SectionDrafter_PlateCalcEff_Welded : PlateBucklingType.SectionDrafter_PlateCalcEff_Rolled;
            s.Finish(createRotatedCopy ? -1 : 1, result, buckling);
            (BucklingCurve cy, BucklingCurve cz, BucklingCurve ltb) = Curves(macroCode, d);
            result.SecDraft = new mDBSecDraft_Section { Type = result.PlateSegments.Count == 1 ? SecDraft_SectionType.SecDraft_OnePlate : SecDraft_SectionType.SecDraft_GeneralShape };
            result.DesignParam = new mDBSectionDesignParam_Steel
            {
                DesignCode_Strength = cold ? DesignCode.Standard_EN1993_1_3 : DesignCode.Standard_EN1993_1_1,
                DesignCode_LocalBuckling = cold ? DesignCode.Standard_EN1993_1_3 : welded ? DesignCode.Standard_EN1993_1_5 : DesignCode.Standard_EN1993_1_1,
                DesignCode_GlobalBuckling = cold ? DesignCode.Standard_EN1993_1_3 : DesignCode.Standard_EN1993_1_1,
                BucklingCurveX = cz, BucklingCurveY = cy, BucklingCurveZ = cz, BucklingCurveLTB = ltb, BucklingCurveLTB_Purlin = ltb,
                LTB_CalcMode = macroCode is 1 or 101 ? eLTB_CalcMode.LTB_RolledWelded : eLTB_CalcMode.LTB_GeneralCase,
                SectionType = s.Closed ? SectionGeometryClosedness.SectionType_Closed : SectionGeometryClosedness.SectionType_Open,
                SectionShape = shape, ShapingMethod = shapingMethod, ThicknessToleranceType = thicknessTolerance,
                Hd = (float)s.Hd, NumberOf90DegreeFoldings = cold ? (float)s.Foldings : 0,
                ShearY = s.ShearY, ShearZ = s.ShearZ, TopFlange = s.TopFlange, BottomFlange = s.BottomFlange,
            };
            return result;
        }

        /// <summary>Flexural (y, z) and lateral-torsional buckling curves after EN 1993-1-1 tables 6.2 and 6.4 (general case), and EN 1993-1-3 table 6.3.</summary>
        static (BucklingCurve, BucklingCurve, BucklingCurve) Curves(int macroCode, float[] d)
        {
            const BucklingCurve a = BucklingCurve.BucklingCurve_A, b = BucklingCurve.BucklingCurve_B, c = BucklingCurve.BucklingCurve_C, dd = BucklingCurve.BucklingCurve_D;
            switch (macroCode)
            {
                case 1: return d[0] / d[1] > 1.2 ? (d[3] <= 40 ? a : b, d[3] <= 40 ? b : c, d[0] / d[1] <= 2 ? a : b) : (d[3] <= 100 ? b : dd, d[3] <= 100 ? c : dd, a);
                case 101: return (Math.Max(d[1], d[5]) <= 40 ? b : c, Math.Max(d[1], d[5]) <= 40 ? c : dd, d[2] / Math.Max(d[0], d[4]) <= 2 ? c : dd);
                case 4 or 11 or 8: return (a, a, dd);
                case 102: return (b, b, dd);
                case 122 or 123 or 124 or 125 or 126: return (b, b, dd);
                default: return (c, c, dd);
            }
        }

        struct Pt
        {
            public readonly double X, Y;
            public Pt(double x, double y) { X = x; Y = y; }
            public static Pt operator +(Pt p, Pt q) => new Pt(p.X + q.X, p.Y + q.Y);
            public static Pt operator -(Pt p, Pt q) => new Pt(p.X - q.X, p.Y - q.Y);
            public static Pt operator *(Pt p, double k) => new Pt(p.X * k, p.Y * k);
            public double Len => Math.Sqrt(X * X + Y * Y);
            public Pt Unit => this * (1 / Len);
            public Pt Left => new Pt(-Y, X);
            public double Dot(Pt q) => X * q.X + Y * q.Y;
            public Pt Rotate(double deg) { double r = deg * Math.PI / 180; return new Pt(X * Math.Cos(r) - Y * Math.Sin(r), X * Math.Sin(r) + Y * Math.Cos(r)); }
        }

        /// <summary>The section as it is drawn: plates (mid-lines; a full circle when C is set) and outline loops (the first is the outline, the rest holes; R > 0 is a circle).</summary>
        class Draft
        {
            public List<ImStiffener> Stiffeners;
            public readonly List<string> Problems = new List<string>();
            public readonly List<int> ShearY = new List<int>(), ShearZ = new List<int>(), TopFlange = new List<int>(), BottomFlange = new List<int>();
            public bool Closed, SlotsUsed;
            public double Hd, Foldings;
            readonly List<(Pt A, Pt B, double T, Pt? C)> plates = new List<(Pt, Pt, double, Pt?)>();
            readonly List<(List<Pt> Pts, Pt C, double R)> loops = new List<(List<Pt>, Pt, double)>();
            readonly List<(double R, int Web, List<int> Flanges)> necks = new List<(double, int, List<int>)>();

            public void Check(bool ok, string problem) { if (!ok && !Problems.Contains(problem)) Problems.Add(problem); }
            public bool Pos(float[] d, params int[] dims)
            {
                Check(dims.All(i => i < d.Length && d[i] > 0), "a dimension is not positive");
                return Problems.Count == 0;
            }
            int Plate(Pt a, Pt b, double t, Pt? c = null) { plates.Add((a, b, t, c)); return plates.Count; }
            void Loop(params Pt[] pts)
            {
                var l = pts.Where((p, i) => (p - pts[(i + 1) % pts.Length]).Len > 1e-9).ToList();
                loops.Add((l, default, 0));
            }

            /// <summary>
            /// I, H, T, L, U, PI, Q, box and rectangular tubes: flanges {x0, x1, thickness} at the top and bottom (null: none) and
            /// vertical webs {x, thickness, ...}. Flange mid-lines are split at the webs; rolled shapes get a neck of radius
            /// neckR at each web-flange joint. The top flange may rise by slope per unit of x (its ends stay vertical, x0 and x1
            /// are their x); without a bottom flange the outline runs up between the webs.
            /// </summary>
            public void Flanged(double h, double[] top, double[] bottom, double[] webs, double neckR, double slope = 0)
            {
                double tt = (top?[2] ?? 0) * Math.Sqrt(1 + slope * slope), tb = bottom?[2] ?? 0, yt = h / 2 - tt / 2, yb = -h / 2 + tb / 2;
                Pt T(double x, double y) => new Pt(x, y + slope * x); // a point of the top flange
                var w = Enumerable.Range(0, webs.Length / 2).Select(i => (X: webs[2 * i], T: webs[2 * i + 1])).ToList();
                double wl = w[0].X - w[0].T / 2, wr = w[w.Count - 1].X + w[w.Count - 1].T / 2;
                Check(tt + tb < h, "the flanges are thicker than the height");
                foreach (var f in new[] { top, bottom }.Where(f => f != null))
                    Check(f[0] <= wl + 1e-9 && wr <= f[1] + 1e-9, "the web is thicker than the flange width");
                var webIds = w.Select(x => Plate(new Pt(x.X, yb), T(x.X, yt), x.T)).ToList();
                ShearZ.AddRange(webIds);
                Hd = yt - yb;
                foreach ((double[] f, double y, List<int> ids) in new[] { (top, yt, TopFlange), (bottom, yb, BottomFlange) })
                {
                    if (f == null) continue;
                    var xs = w.Select(x => x.X).ToList();
                    if (f[0] < wl - 1e-9) xs.Insert(0, f[0]);
                    if (f[1] > wr + 1e-9) xs.Add(f[1]);
                    for (int i = 0; i + 1 < xs.Count; i++)
                        ids.Add(Plate(new Pt(xs[i], y + (f == top ? slope * xs[i] : 0)), new Pt(xs[i + 1], y + (f == top ? slope * xs[i + 1] : 0)), f[2]));
                    ShearY.AddRange(ids);
                    for (int i = 0; i < w.Count && neckR > 0; i++)
                        necks.Add((neckR, webIds[i], ids.Where(id => plates[id - 1].A.X == w[i].X || plates[id - 1].B.X == w[i].X).ToList()));
                }
                double[] ft = top ?? new[] { wl, wr }, fb = bottom ?? new[] { wl, wr };
                var gaps = w.Zip(w.Skip(1), (a, b) => bottom != null ? new Pt[0] : new[] { new Pt(a.X + a.T / 2, -h / 2), T(a.X + a.T / 2, h / 2 - tt), T(b.X - b.T / 2, h / 2 - tt), new Pt(b.X - b.T / 2, -h / 2) });
                Loop(new[] { new Pt(fb[0], -h / 2) }.Concat(gaps.SelectMany(g => g)).Concat(new[] { new Pt(fb[1], -h / 2), new Pt(fb[1], -h / 2 + tb), new Pt(wr, -h / 2 + tb), T(wr, h / 2 - tt),
                     T(ft[1], h / 2 - tt), T(ft[1], h / 2), T(ft[0], h / 2), T(ft[0], h / 2 - tt), T(wl, h / 2 - tt), new Pt(wl, -h / 2 + tb), new Pt(fb[0], -h / 2 + tb) }).ToArray());
                Closed = top != null && bottom != null && w.Count > 1;
                Foldings = Closed ? 4 : 0;
                for (int i = 0; Closed && i + 1 < w.Count; i++)
                {
                    double x0 = w[i].X + w[i].T / 2, x1 = w[i + 1].X - w[i + 1].T / 2;
                    Check(x0 < x1, "the webs overlap");
                    Loop(new Pt(x0, -h / 2 + tb), new Pt(x0, h / 2 - tt), new Pt(x1, h / 2 - tt), new Pt(x1, -h / 2 + tb));
                }
            }

            /// <summary>Circular hollow section (a solid round bar when the wall reaches the centre): one circular plate on the mid-line, carrying shear both ways.</summary>
            public void Tube(double diameter, double t)
            {
                Check(2 * t <= diameter, "the wall is thicker than the radius");
                int id = Plate(new Pt((diameter - t) / 2, 0), new Pt((diameter - t) / 2, 0), t, new Pt(0, 0));
                ShearY.Add(id);
                ShearZ.Add(id);
                Hd = diameter - t;
                Closed = 2 * t < diameter;
                loops.Add((null, new Pt(0, 0), diameter / 2));
                if (Closed) loops.Add((null, new Pt(0, 0), diameter / 2 - t));
            }

            /// <summary>
            /// Maltese crosses: after Flanged drew an I with its web at x = 0, the arms of a sideways I join that web at y = 0 (which
            /// is split there), each a web tw thick ending in a flange b high and tf thick whose outer face is at x = reach.
            /// </summary>
            public void Arms(double tw, double b, double tf, params double[] reach)
            {
                var web = plates[ShearZ[0] - 1];
                double inner = web.B.Y - plates[TopFlange[0] - 1].T / 2, face = web.T / 2;
                plates[ShearZ[0] - 1] = (web.A, new Pt(0, 0), web.T, null);
                ShearZ.Add(Plate(new Pt(0, 0), web.B, web.T));
                foreach (double r in reach)
                {
                    double s = Math.Sign(r), x = Math.Abs(r), xf = s * (x - tf / 2);
                    Check(tw < b && b / 2 < inner && x - tf > face, "an arm does not fit the I");
                    ShearY.Add(Plate(new Pt(0, 0), new Pt(xf, 0), tw));
                    ShearZ.Add(Plate(new Pt(xf, -b / 2), new Pt(xf, 0), tf));
                    ShearZ.Add(Plate(new Pt(xf, 0), new Pt(xf, b / 2), tf));
                    var pts = loops[0].Pts; // the arm goes in after the web face's corner at the far flange (the outline runs up the right face)
                    pts.InsertRange(pts.FindIndex(p => p.X == s * face && Math.Abs(p.Y + s * inner) < 1e-9) + 1, new[] { new Pt(face, -tw / 2), new Pt(x - tf, -tw / 2),
                        new Pt(x - tf, -b / 2), new Pt(x, -b / 2), new Pt(x, b / 2), new Pt(x - tf, b / 2), new Pt(x - tf, tw / 2), new Pt(face, tw / 2) }.Select(p => p * s));
                }
            }

            /// <summary>
            /// Open sections of one thickness along a mid-line through corner points: flats and cold-formed shapes. The plate
            /// between two corners is a base plate; roles names each: 'w' web, 't' top flange, 'b' bottom flange. slots[i] says
            /// where stiffener i goes: a base plate index for an intermediate stiffener, -1 or -2 for an edge stiffener at the
            /// start or the end of the mid-line. Stiffener folds become plate segments of their own and split the plate.
            /// </summary>
            public void Path(Pt[] corners, double t, string roles, params int[] slots)
            {
                SlotsUsed = slots.Length > 0;
                var stiff = Stiffeners.Select((x, i) => (S: x as mStiffener, Slot: i < slots.Length ? slots[i] : int.MinValue)).Where(x => x.S != null).ToList();
                foreach (var (x, slot) in stiff)
                    Check(slot != int.MinValue && (x is mEdgeStiffener) == (slot < 0), "a stiffener does not fit its slot");
                for (int p = 0; p + 1 < corners.Length && corners.Length > 2; p++)
                    Check((corners[p + 1] - corners[p]).Len > t, "a plate is shorter than its thickness");
                if (Problems.Count > 0) return;

                var pts = new List<Pt> { corners[0] };
                var segBase = new List<int>(); // the base plate of each mid-line segment, -1 for stiffener folds
                var owned = new List<(mStiffener S, int Seg)>(); // the plate segment each stiffener sits on
                for (int p = 0; p + 1 < corners.Length; p++)
                {
                    Pt a = corners[p], dir = (corners[p + 1] - a).Unit;
                    double len = (corners[p + 1] - a).Len, end = 0;
                    var onPlate = stiff.Where(x => x.Slot == p).Select(x => (mIntermediateStiffener)x.S)
                        .Select(x => (S: x, U: x.DistanceFrom == eEnd.EndA ? x.Distance : x.DistanceFrom == eEnd.EndB ? len - x.Distance : x.Distance * len));
                    foreach (var (x, u) in onPlate.OrderBy(x => x.U))
                    {
                        double half = x.Length / 2, side = x.PlateSideEnum == PlateSide.Right ? -1 : 1;
                        Check(x.Length > 0 && x.Height > 0 && u - half > end && u + half < len, "an intermediate stiffener does not fit on its plate");
                        end = u + half;
                        var shape = Fold(x, half);
                        pts.Add(a + dir * (u - half));
                        segBase.Add(p);
                        owned.Add((x, segBase.Count - 1));
                        foreach (var (du, dv) in shape)
                            pts.Add(a + dir * (u + du) + dir.Left * (dv * side));
                        pts.Add(a + dir * (u + half));
                        segBase.AddRange(Enumerable.Repeat(-1, shape.Count + 1));
                    }
                    pts.Add(corners[p + 1]);
                    segBase.Add(p);
                }

                // Edge stiffeners: the folds go on from a free end, a positive angle turning clockwise (x across, y up) at either end,
                // so mirrored ends (a C's lips, an omega's feet) take opposite signs.
                var lips = new List<Pt>[2];
                for (int e = 0; e < 2; e++)
                {
                    lips[e] = new List<Pt>();
                    var x = (mEdgeStiffener)stiff.FirstOrDefault(s => s.Slot == -1 - e).S;
                    if (x == null) continue;
                    Pt[] c = e == 0 ? corners : corners.Reverse().ToArray();
                    Pt dir = (c[0] - c[1]).Unit, at = c[0];
                    Check(x.Lengths.Count > 0 && x.Lengths.Count == x.Angles.Count && x.Lengths.All(l => l > 0), "an edge stiffener has no or bad folds");
                    for (int i = 0; i < x.Lengths.Count && i < x.Angles.Count; i++)
                        lips[e].Add(at = at + (dir = dir.Rotate(-x.Angles[i])) * x.Lengths[i]);
                    x.FromA = e == 0;
                    owned.Add((x, e == 0 ? 0 : segBase.Count - 1));
                }
                if (Problems.Count > 0) return;
                int shift = lips[0].Count;
                lips[0].Reverse();
                var all = lips[0].Concat(pts).Concat(lips[1]).ToList();
                segBase = Enumerable.Repeat(-1, shift).Concat(segBase).Concat(Enumerable.Repeat(-1, lips[1].Count)).ToList();

                int first = plates.Count + 1;
                for (int k = 0; k + 1 < all.Count; k++)
                {
                    int id = Plate(all[k], all[k + 1], t);
                    char role = segBase[k] < 0 ? ' ' : roles[segBase[k]];
                    if (role == 'w') ShearZ.Add(id);
                    if (role == 't') TopFlange.Add(id);
                    if (role == 'b') BottomFlange.Add(id);
                    if (k > 0) Foldings += Math.Acos(Math.Max(-1, Math.Min(1, (all[k] - all[k - 1]).Unit.Dot((all[k + 1] - all[k]).Unit)))) * 180 / Math.PI / 90;
                }
                ShearY.AddRange(TopFlange.Concat(BottomFlange));
                var webY = Enumerable.Range(0, roles.Length).Where(p => roles[p] == 'w').SelectMany(p => new[] { corners[p].Y, corners[p + 1].Y }).ToList();
                Hd = webY.Count > 0 ? webY.Max() - webY.Min() : 0; // the webs' height
                int nextId = plates.Count + 1;
                foreach (var (x, seg) in owned)
                {
                    x.PlateSegmentID = first + shift + seg; // segments were counted before the start folds were put in front
                    x.ID = nextId++;
                }
                var left = Side(all, t / 2);
                var right = Side(all, -t / 2);
                right.Reverse();
                Loop(left.Concat(right).ToArray());
            }

            /// <summary>The fold of an intermediate stiffener as (along, out) offsets from its centre: a V, a trapezoid with sides leaning AlphaDeg from the normal, or a circular arc drawn as six facets.</summary>
            static List<(double, double)> Fold(mIntermediateStiffener x, double half)
            {
                double h = x.Height;
                switch (x.Type)
                {
                    case IntermediateStiffnerType.Stiffener_Inter_Triangle:
                        return new List<(double, double)> { (0, h) };
                    case IntermediateStiffnerType.Stiffener_Inter_Plate:
                        double run = h * Math.Tan(x.AlphaDeg * Math.PI / 180);
                        return new List<(double, double)> { (-half + run, h), (half - run, h) };
                    default:
                        double r = (half * half + h * h) / (2 * h), phi = Math.Atan2(half, r - h);
                        return Enumerable.Range(1, 5).Select(i => -phi + phi * i / 3).Select(a => (r * Math.Sin(a), h - r + r * Math.Cos(a))).ToList();
                }
            }

            /// <summary>The mid-line moved sideways by offset (left of its direction when positive), mitred at the corners.</summary>
            static List<Pt> Side(List<Pt> p, double offset)
            {
                var r = new List<Pt>();
                for (int k = 0; k < p.Count; k++)
                {
                    Pt n0 = k > 0 ? (p[k] - p[k - 1]).Unit.Left : (p[1] - p[0]).Unit.Left;
                    Pt n1 = k + 1 < p.Count ? (p[k + 1] - p[k]).Unit.Left : n0;
                    r.Add(p[k] + (n0 + n1) * (offset / (1 + n0.Dot(n1))));
                }
                return r;
            }

            /// <summary>Moves the drawing so its bounding box is centred on the origin (mirrored in x by sx) and hands it over as wrapper objects.</summary>
            public void Finish(double sx, mcDPSSection result, PlateBucklingType buckling)
            {
                var box = loops.SelectMany(l => l.R > 0 ? new[] { l.C + new Pt(l.R, l.R), l.C - new Pt(l.R, l.R) } : l.Pts.ToArray()).ToList();
                Pt mid = new Pt((box.Min(p => p.X) + box.Max(p => p.X)) / 2, (box.Min(p => p.Y) + box.Max(p => p.Y)) / 2);
                csVector V(Pt p) => new csVector(sx * (p.X - mid.X), p.Y - mid.Y);
                mcsEdge Edge(Pt a, Pt b, Pt? c) => c == null ? new mcsLine { GetA = V(a), GetB = V(b) } : new mcsArc { GetA = V(a), GetB = V(b), GetC = V(c.Value), IsCircle = true, Clockwise = false };
                mcsPoly Poly((List<Pt> Pts, Pt C, double R) l)
                {
                    var poly = new mcsPoly();
                    if (l.R > 0)
                        poly.Edges.Add(Edge(l.C + new Pt(l.R, 0), l.C + new Pt(l.R, 0), l.C));
                    else
                        poly.Edges.AddRange(l.Pts.Select((p, i) => Edge(p, l.Pts[(i + 1) % l.Pts.Count], null)));
                    return poly;
                }
                result.Polygon = Poly(loops[0]);
                result.Polygon.Holes.AddRange(loops.Skip(1).Select(Poly));
                result.PlateSegments = plates.Select((p, i) => new mcDPSPlateSegment
                {
                    ID = i + 1, pEdge = Edge(p.A, p.B, p.C), Thickness = (float)p.T, Eccentricity = PlateEccentricity.Center,
                    BucklingTypes = new List<PlateBucklingType> { buckling },
                }).ToList();
                result.RolledNecks = necks.Select(n => new mRolledNeck { Radius = n.R, WebID = n.Web, FlangeIDs = n.Flanges }).ToList();
            }
        }
    }
}
