/*
 * Splits a curve into pieces and appends them to a list owned by the caller, which recursive calls
 * share. The curve kind decides the method: polycurves are exploded, polylines are cut into lines,
 * lines and arcs are copied, and any other curve becomes NURBS cut at its tangent breaks. It
 * returns false for null input, an empty explode or a failed NURBS conversion.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Pangolin.Util
{
    public class Geometry
    {
        /// <summary>
        /// Given a curve, extract its segments into the output list.
        /// </summary>
        /// <param name="crv"> Input curve to process</param>
        /// <param name="recursive"> Remove nesting duplicates and extract segments.</param>
        public static bool CurveSegments(List<Rhino.Geometry.Curve> outputList, Rhino.Geometry.Curve crv, bool recursive)
        {
            if (crv == null)
            {
                return false;
            }

            // In recursive mode, nested polycurves are flattened in place first, so Explode yields
            // leaf segments.
            if (crv is Rhino.Geometry.PolyCurve polyline)
            {
                if (recursive)
                {
                    polyline.RemoveNesting();
                }

                // Nothing is added when Explode fails or returns no segments.
                var segments = polyline.Explode();
                if (segments == null)
                {
                    return false;
                }

                if (segments.Length == 0)
                {
                    return false;
                }

                if (recursive)
                {
                    // Each segment goes back through the same dispatch, so a polyline segment ends
                    // up as line pieces. The results of these calls are not checked.
                    foreach (var segment in segments)
                    {
                        CurveSegments(outputList, segment, recursive);
                    }
                }
                else
                {
                    foreach (var segment in segments)
                    {
                        // DuplicateShallow returns a general geometry type, hence the cast to
                        // Curve.
                        outputList.Add(segment.DuplicateShallow() as Rhino.Geometry.Curve);
                    }
                }

                return true;
            }

            if (crv is Rhino.Geometry.PolylineCurve poly)
            {
                if (recursive)
                {
                    // A polyline with n points gives n − 1 lines; four points give three
                    // LineCurves.
                    for (int i = 0; i < poly.PointCount - 1; i++)
                    {
                        outputList.Add(new Rhino.Geometry.LineCurve(poly.Point(i), poly.Point(i + 1)));
                    }
                }
                else
                {
                    outputList.Add(poly.DuplicateCurve());
                }

                return true;
            }

            // Covers other curve kinds that can be read as a polyline, treated the same way as the
            // branch above.
            if (crv.TryGetPolyline(out var polyg))
            {
                if (recursive)
                {
                    for (int i = 0; i < polyg.Count - 1; i++)
                    {
                        outputList.Add(new Rhino.Geometry.LineCurve(polyg[i], polyg[i + 1]));
                    }
                }
                else
                {
                    outputList.Add(new Rhino.Geometry.PolylineCurve(polyg));
                }

                return true;
            }

            if (crv is Rhino.Geometry.LineCurve lin)
            {
                outputList.Add(lin.DuplicateCurve());
                return true;
            }

            if (crv is Rhino.Geometry.ArcCurve arc)
            {
                outputList.Add(arc.DuplicateCurve());
                return true;
            }

            var nurbs = crv.ToNurbsCurve();
            if (nurbs == null)
            {
                return false;
            }

            // Walks the curve's parameter domain. Each C1 locus break tc closes the piece that
            // started at the previous cut t0.
            double t0 = nurbs.Domain.Min;
            double t1 = nurbs.Domain.Max;

            var oldNest = outputList.Count;

            while (nurbs.GetNextDiscontinuity(Rhino.Geometry.Continuity.C1_locus_continuous, t0, t1, out var tc))
            {
                var dom = new Rhino.Geometry.Interval(t0, tc);
                // A piece shorter than 1e-10 in parameter length is skipped, but the cut still
                // moves forward.
                if (dom.Length < (1.0e-10))
                {
                    t0 = tc;
                    continue;
                }

                var rc = nurbs.DuplicateCurve();
                rc = rc.Trim(dom);

                // Trimmed pieces that fail Rhino's validity check are dropped.
                if (rc.IsValid)
                {
                    outputList.Add(rc);
                }

                t0 = tc;
            }

            // When no piece was added, the whole NURBS curve goes in instead.
            if (outputList.Count == oldNest)
            {
                outputList.Add(nurbs);
            }
            return true;
        }
    }
}
