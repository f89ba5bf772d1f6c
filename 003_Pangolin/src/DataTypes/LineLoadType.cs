/*
 * Wraps a structural LineLoad as a Grasshopper value, declares the Grasshopper inputs that map
 * onto its properties, and previews it in Rhino as arrows, filled bands and value labels.
 * Parameters pairs each LineLoad property, found by reflection, with a Grasshopper parameter.
 * Preview geometry is cached in a LineLoadDisplayProxy. Setting Value drops the cache, and the
 * DisplayProxy getter rebuilds it through GetArrowShafts when it is missing or was built with a
 * different global scaling factor. The draw override and the clipping box both read from that
 * proxy, so any of them can trigger the rebuild.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Pangolin.Util;
using Rhino.Display;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Color = System.Drawing.Color;
using Transform = Rhino.Geometry.Transform;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Point3d = Rhino.Geometry.Point3d;
using static Pangolin.Resources.Strings.Loads.LineLoad;
using Plane = Rhino.Geometry.Plane;

namespace Pangolin.DataTypes;

/// <summary>
/// Holds a LineLoad together with the cached preview geometry built from it; every drawing and
/// bounds query goes through the DisplayProxy property rather than the field.
/// </summary>
public class LineLoadType : BaseCSLoadType<LineLoad>
{

    /// <summary>
    /// Cached preview geometry; null means it must be rebuilt on the next access to DisplayProxy.
    /// </summary>
    private LineLoadDisplayProxy? _displayProxy;

    /// <summary>
    /// Builds a fresh list on each call, pairing each LineLoad property, looked up by name through
    /// reflection, with a Grasshopper parameter that carries its display strings; every entry uses
    /// item access, so each input holds one value.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
        List<NorroRexPropertyParameter> types = new();
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Name))!, new Param_String()
        {
            Name = Name_Name,
            NickName = Name_NickName,
            Description = Name_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.LoadCase))!, new CSLoadCaseParam()
        {
            Name = LoadCase_Name,
            NickName = LoadCase_NickName,
            Description = LoadCase_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.StructuralObject))!, new CSStructuralObjectParam()
        {
            Name = StructuralObject_Name,
            NickName = StructuralObject_NickName,
            Description = StructuralObject_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Edge))!, new CSEdgeParam()
        {
            Name = Edge_Name,
            NickName = Edge_NickName,
            Description = Edge_Description,
            Access = GH_ParamAccess.item
        }));
        // DirectionType defaults to Global, which keeps the plain local frame in the preview.
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.DirectionType))!, new EnumParam<eDirectionType>(eDirectionType.Global)
        {
            Name = DirectionType_Name,
            NickName = DirectionType_NickName,
            Description = DirectionType_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.LocalCoordinateSystem))!, new Param_Plane()
        {
            Name = LocalCoordinateSys_Name,
            NickName = LocalCoordinateSys_NickName,
            Description = LocalCoordinateSys_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.X1))!, new Param_Number()
        {
            Name = X1_Name,
            NickName = X1_NickName,
            Description = X1_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new NorroRexPropertyParameter(typeof(LineLoad).GetProperty(nameof(LineLoad.X2))!, new Param_Number()
        {
            Name = X2_Name,
            NickName = X2_NickName,
            Description = X2_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Y1))!, new Param_Number()
        {
            Name = Y1_Name,
            NickName = Y1_NickName,
            Description = Y1_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Y2))!, new Param_Number()
        {
            Name = Y2_Name,
            NickName = Y2_NickName,
            Description = Y2_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Z1))!, new Param_Number()
        {
            Name = Z1_Name,
            NickName = Z1_NickName,
            Description = Z1_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Z2))!, new Param_Number()
        {
            Name = Z2_Name,
            NickName = Z2_NickName,
            Description = Z2_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Multiplier))!, new Param_Number()
        {
            Name = Multiplier_Name,
            NickName = Multiplier_NickName,
            Description = Multiplier_Description,
            Access = GH_ParamAccess.item
        }));
        // EccType defaults to EccType_C (centroid). It selects which section corner offset
        // TranslationBySectionCorner returns.
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.EccType))!, new EnumParam<eEccType>(eEccType.EccType_C)
        {
            Name = EccType_Name,
            NickName = EccType_NickName,
            Description = EccType_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.EccY))!, new Param_Number()
        {
            Name = EccY_Name,
            NickName = EccY_NickName,
            Description = EccY_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.EccZ))!, new Param_Number()
        {
            Name = EccZ_Name,
            NickName = EccZ_NickName,
            Description = EccZ_Description,
            Access = GH_ParamAccess.item
        }));
        // The first end reference defaults to EndA and the second (End2 below) to EndB, so by
        // default the load runs from one end of the edge to the other.
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.End1))!, new EnumParam<eEnd>(eEnd.EndA)
        {
            Name = End1_Name,
            NickName = End1_NickName,
            Description = End1_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Pos1))!, new Param_Number()
        {
            Name = Pos1_Name,
            NickName = Pos1_NickName,
            Description = Pos1_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.End2))!, new EnumParam<eEnd>(eEnd.EndB)
        {
            Name = End2_Name,
            NickName = End2_NickName,
            Description = End2_Description,
            Access = GH_ParamAccess.item
        }));
        types.Add(new(typeof(LineLoad).GetProperty(nameof(LineLoad.Pos2))!, new Param_Number()
        {
            Name = Pos2_Name,
            NickName = Pos2_NickName,
            Description = Pos2_Description,
            Access = GH_ParamAccess.item
        }));
        return types;
    }

    /// <summary>
    /// Lazy accessor: callers never see a null or stale proxy, because the rebuild happens here on
    /// demand.
    /// </summary>
    private LineLoadDisplayProxy DisplayProxy
    {
        get
        {
            // Rebuilds when nothing is cached or when the static LoadDisplayProxy.ScalingFactor
            // has changed since the proxy was built. A change to ApproxArrowSpacing alone does not
            // trigger a rebuild.
            if (_displayProxy == null || _displayProxy.GlobalScalingFactorUsed != LoadDisplayProxy.ScalingFactor)
            {
                GetArrowShafts();
            }

            // GetArrowShafts assigns _displayProxy as its first statement, so it is non-null here
            // even when that method returned early with an empty proxy.
            return _displayProxy!;
        }
    }

    public override LineLoad? Value
    {
        get => base.Value;
        set
        {
            // Clearing the cache before storing the new load forces the next DisplayProxy access
            // to regenerate the geometry from the new values.
            _displayProxy = null;
            base.Value = value;
        }
    }

    public LineLoadType()
    {
        Value = null;
    }

    public LineLoadType(LineLoad value)
    {
        Value = value;
    }

    /// <summary>
    /// Passes the source's Value through the overriding setter, so the copy starts with no cached
    /// proxy and builds its own on first use.
    /// </summary>
    public LineLoadType(LineLoadType source)
    {
        Value = source.Value;
    }

    /// <summary>
    /// Produces a new wrapper around the same Value through the copy constructor.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
        return new LineLoadType(this);
    }

    /// <summary>
    /// Offers no conversions beyond whatever the base class handles.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
        return false;
    }

    /// <summary>
    /// Draws everything in the wire pass: arrows, translucent bands and text labels all come from
    /// the cached proxy.
    /// </summary>
    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
    {
        int i = 0;
        foreach (var shaft in DisplayProxy.Shafts)
        {
            // Arrowhead screen size 0 with a relative size of 0.3 sizes each head from the shaft
            // length instead of a fixed pixel size.
            args.Pipeline.DrawArrow(shaft, color, 0, 0.3);
            i++;
        }
        foreach (var surface in DisplayProxy.surfaces)
        {
            // The second DisplayMaterial argument is the transparency, so the bands are drawn half
            // transparent in the load colour.
            args.Pipeline.DrawBrepShaded(surface, new DisplayMaterial(color, .5));
        }
        foreach(var value in DisplayProxy.values)
        {
            // Draws each label at its 3D anchor point in screen space, middle-justified at height
            // 16.
            args.Pipeline.Draw2dText(value.Item1, color, value.Item2, true, 16);
        }
        
    }

    /// <summary>
    /// Intentionally empty; the shaded bands are already drawn in the wire pass above.
    /// </summary>
    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
    {
    }

    /// <summary>
    ///     Generates the display proxy according to the load's values
    /// </summary>
    public void GetArrowShafts()
    {
        // The proxy is created before any check, so every early return below leaves an empty but
        // non-null proxy cached with the current scaling factor.
        _displayProxy = new LineLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);
        var points = new List<Point3d>();
        var directions_x = new List<Line>();
        var directions_y = new List<Line>();
        var directions_z = new List<Line>();
        // The load's edge is turned into a Rhino curve through CSEdgeType's cast; if that cast
        // fails, nothing is previewed.
        var edgeExplosion = new CSEdgeType(Value.Edge);
        GH_Curve edgeCurve = null;
        if (!edgeExplosion.CastTo<GH_Curve>(ref edgeCurve))
        {
            return;
        }
        Point3D start = default;
        if (!Value.TryGetRealStartPoint(out start))
        {
            return;
        }
        Point3D end = default;
        if (!Value.TryGetRealEndPoint(out end))
        {
            return;
        }
        var curve = edgeCurve.Value;

        // The real start and end points are projected onto the edge curve with a tolerance of
        // 0.0001; if either projection fails, the preview stays empty.
        if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(start), out var startParam, 0.0001))
        {
            return;
        }
        if (!curve.ClosestPoint(Adapter.Point3dToPoint3d(end), out var endParam, 0.0001))
        {
            return;
        }
        // Orders the two parameters. For start 5 and end 2, the helper keeps 5, startParam becomes
        // 2, and because 2 > 2 is false, endParam takes the helper's 5. Already ordered pairs pass
        // through unchanged.
        var startParamHelper = startParam;
        startParam = startParam < endParam ? startParam : endParam;
        endParam = endParam > startParam ? endParam : startParamHelper;

        // Only the loaded stretch of the edge is kept, so arrows and bands cover just the part
        // between the two load positions.
        curve = curve.Trim(startParam, endParam);
        // The arrow count is the length divided by the spacing, truncated. A linear curve of 2400
        // gives 8, capped to 5. A linear curve of 900 gives 3, raised to 10. A curved edge of 6000
        // keeps 20.
        var approxArrows = (int)(curve.GetLength() / ApproxArrowSpacing);
        if (curve.IsLinear(0.0001) && approxArrows > 5)
        {
            approxArrows = 5;
        }
        else if(approxArrows < 5)
        {
            approxArrows = 10;
        }
        // DivideByLength with the end flag returns curve parameters, including the start, at
        // roughly equal arc-length steps.
        var newDomainPoints = curve.DivideByLength(curve.GetLength() / approxArrows, true).ToList();
        // Appends the end of the domain when division left it out, so the last arrow always sits
        // at the far end of the trimmed curve.
        if (!newDomainPoints.Last().EqualsWithTolerance(curve.Domain.T1, 0.0001))
        {
            newDomainPoints.Add(curve.Domain.T1);
        }
        var slice = newDomainPoints.Count - 1;

        var deltaX = (Value.X2 - Value.X1) / slice;
        var deltaY = (Value.Y2 - Value.Y1) / slice;
        var deltaZ = (Value.Z2 - Value.Z1) / slice;

        // Parameter where the unscaled linear distribution crosses zero. For startParam 0,
        // endParam 10, X1 -2 and X2 6, this gives 10/8 × 2 = 2.5. Only used after a sign change,
        // which cannot occur when the two values are equal.
        var LastValueXParam = GetInterpolatedParam(startParam, endParam, 0, Value.X1, Value.X2);
        var LastValueYParam = GetInterpolatedParam(startParam, endParam, 0, Value.Y1, Value.Y2);
        var LastValueZParam = GetInterpolatedParam(startParam, endParam, 0, Value.Z1, Value.Z2);

        double LastValueX = 0;
        double LastValueY = 0;
        double LastValueZ = 0;

        // Placeholders for the previous step's arrows; they are only read from the second sample
        // onward.
        var LastEpu = Line.Unset;
        var LastEpv = Line.Unset;
        var LastEpw = Line.Unset;
        for (var i = 0; i < newDomainPoints.Count; i++)
        {
            var param = newDomainPoints[i];
            var pt = curve.PointAt(param);
            var origin = pt;
            // The frame at each sample starts at the curve point and uses the X and Y axes of the
            // load's local coordinate system.
            Plane plane = new Plane(origin, Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X),
                Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));

            // Only beams whose rotated section plane can be found at this point get section
            // orientation and eccentricity offsets; other objects keep the plain frame.
            if (Value.StructuralObject is Beam beam && new BeamType(beam).GetRotatedSectionPlaneAtPoint(out var sectionPlane, pt))
            {
                if (Value.DirectionType == eDirectionType.Local)
                {
                    // Local rebuilds the plane from the section's Z and X axes, so the load
                    // components are measured in section-oriented axes.
                    plane = new Plane(plane.Origin, sectionPlane.ZAxis, sectionPlane.XAxis);
                }

                var sectionType = new SectionType(beam.Section);
                // Base offset of the chosen section reference point, to which the load's own
                // eccentricities and the beam's eccentricities are added.
                sectionType.TranslationBySectionCorner(Value.EccType, out double translationY, out double translationZ);

                translationY = translationY + (Value.EccY + beam.Eccentricity_Y);
                translationZ = translationZ + (Value.EccZ + beam.Eccentricity_Z);

                // The Y offset moves along the section's X axis and the Z offset along its Y axis.
                plane.Translate(sectionPlane.XAxis * translationY);
                plane.Translate(sectionPlane.YAxis * translationZ);
            }
            // Arrows are built along world X, Y and Z below, and this transform carries them into
            // the sample's frame.
            var transform = Transform.PlaneToPlane(Plane.WorldXY, plane);

            // Interpolates linearly over the trimmed curve's own domain, with the multiplier
            // applied to both end values, so the value at T0 is X1 × Multiplier and at T1 it is X2
            // × Multiplier.
            var valueX = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, param, Value.X1 * Value.Multiplier,
                Value.X2 * Value.Multiplier);
            var valueY = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, param, Value.Y1 * Value.Multiplier,
                Value.Y2 * Value.Multiplier);
            var valueZ = GetInterpolatedValue(curve.Domain.T0, curve.Domain.T1, param, Value.Z1 * Value.Multiplier,
                Value.Z2 * Value.Multiplier);

            // Each arrow runs from a tail at minus value × scale × 10 to the origin, so its head
            // touches the load line. For valueX 2 and scale 1, it runs from (-20,0,0) to the
            // origin. A zero value gives a zero-length shaft that is still added.
            var epu = new Line(new Point3d(-valueX * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);
            var epv = new Line(new Point3d(0, -valueY * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);
            var epw = new Line(new Point3d(0, 0, -valueZ * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);

            epu.Transform(transform);
            epv.Transform(transform);
            epw.Transform(transform);

            _displayProxy.AddShaft(epu);
            _displayProxy.AddShaft(epv);
            _displayProxy.AddShaft(epw);
            directions_x.Add(epu);
            directions_y.Add(epv);
            directions_z.Add(epw);
            // From the second sample on, each component gets a band between the previous arrow and
            // the current one.
            if (i > 0)
            {
                // When the component changes sign between two samples and neither value is near
                // zero, the band is split into two triangles that meet at the curve point at the
                // zero-crossing parameter.
                if (valueX * LastValueX < 0 && !valueX.EqualsWithTolerance(0, .0001) && !LastValueX.EqualsWithTolerance(0, .0001))
                {
                    var divider = curve.PointAt(LastValueXParam);
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(divider, LastEpu.To, LastEpu.From).ToBrep());
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epu.From, epu.To, divider).ToBrep());
                }
                else if (epu.Length != 0 || LastEpu.Length != 0)
                {
                    // A four-corner band joins the two arrows; it is skipped only when both arrows
                    // have zero length, since that would give a degenerate surface.
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epu.From, epu.To, LastEpu.To, LastEpu.From, .0001).ToBrep());
                }

                if (valueY * LastValueY < 0 && !valueY.EqualsWithTolerance(0, .0001) && !LastValueY.EqualsWithTolerance(0, .0001))
                {
                    var divider = curve.PointAt(LastValueYParam);
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(divider, LastEpv.To, LastEpv.From).ToBrep());
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epv.From, epv.To, divider).ToBrep());
                }
                else if (epv.Length != 0 || LastEpv.Length != 0)
                {
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epv.From, epv.To, LastEpv.To, LastEpv.From, .0001).ToBrep());
                }

                if (valueZ * LastValueZ < 0 && !valueZ.EqualsWithTolerance(0, .0001) && !LastValueZ.EqualsWithTolerance(0, .0001))
                {
                    var divider = curve.PointAt(LastValueZParam);
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(divider, LastEpw.To, LastEpw.From).ToBrep());
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epw.From, epw.To, divider).ToBrep());
                }
                else if (epw.Length != 0 || LastEpw.Length != 0)
                {
                    _displayProxy.surfaces.Add(NurbsSurface.CreateFromCorners(epw.From, epw.To, LastEpw.To, LastEpw.From, .0001).ToBrep());
                }


            }

            // The current arrows and values become the previous ones for the next sample's band
            // and sign test.
            LastEpu = epu;
            LastEpv = epv;
            LastEpw = epw;


            LastValueX = valueX;
            LastValueY = valueY;
            LastValueZ = valueZ;
        }
        // Labels show the unmultiplied end values in kN at arrow tails. A uniform load gets one
        // label at the middle arrow; a varying load gets two, at the first and last arrows.
        if (Value.X1 == Value.X2)
        {
            _displayProxy.values.Add(new(Value.X1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_x[directions_x.Count/2].From));
        } else
        {
            _displayProxy.values.Add(new(Value.X1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_x[0].From));
            _displayProxy.values.Add(new(Value.X2.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_x[directions_x.Count - 1].From));
        }
        if (Value.Y1 == Value.Y2)
        {
            _displayProxy.values.Add(new(Value.Y1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_y[directions_y.Count / 2].From));
        }
        else
        {
            _displayProxy.values.Add(new(Value.Y1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_y[0].From));
            _displayProxy.values.Add(new(Value.Y2.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_y[directions_y.Count - 1].From));
        }
        if (Value.Z1 == Value.Z2)
        {
            _displayProxy.values.Add(new(Value.Z1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_z[directions_z.Count / 2].From));
        }
        else
        {
            _displayProxy.values.Add(new(Value.Z1.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_z[0].From));
            _displayProxy.values.Add(new(Value.Z2.ToString(DalraVan.Constants.Values.NumericFormat) + " kN", directions_z[directions_z.Count - 1].From));
        }
    }

    /// <summary>
    ///     Gets the interpolated value between the start and end value by the parameters in between start and end
    /// </summary>
    /// <param name="startParam">The start of the range</param>
    /// <param name="endParam">The end of the range</param>
    /// <param name="targetParam">The target param we look up</param>
    /// <param name="startValue">Start value</param>
    /// <param name="endValue">End value</param>
    /// <returns>The value at the target param</returns>
    private static double GetInterpolatedValue(double startParam, double endParam, double targetParam,
        double startValue, double endValue)
    {
        // Linear interpolation. For params 0 to 10, values 2 to 6 and target 5, this gives 2 +
        // 4/10 × 5 = 4. Equal start and end params would divide by zero.
        return startValue + (endValue - startValue) / (endParam - startParam - 0) * (targetParam - startParam);
    }

    /// <summary>
    ///     Gets the interpolated value between the start and end parameter by the values between start and end
    /// </summary>
    /// <param name="startParam">The start of the range</param>
    /// <param name="endParam">The end of the range</param>
    /// <param name="targetValue">The value we seek the parameter for</param>
    /// <param name="startValue">Start value</param>
    /// <param name="endValue">End value</param>
    /// <returns>The parameter at the target value</returns>
    private static double GetInterpolatedParam(double startParam, double endParam, double targetValue,
        double startValue, double endValue)
    {
        // Inverse of GetInterpolatedValue: it returns the parameter at which the linear value
        // reaches targetValue, and divides by zero when the two values are equal.
        return ((endParam - startParam) / (endValue - startValue)) * (targetValue - startValue) + startParam;
    }

    public override string TypeName => LineLoadNick;

    public override string TypeDescription => LineLoadName;
    /// <summary>
    /// Covers only the arrow shafts added through AddShaft; bands and labels do not extend it.
    /// Reading it may rebuild the proxy.
    /// </summary>
    public Rhino.Geometry.BoundingBox Boundingbox => DisplayProxy.BoundingBox;
    /// <summary>
    /// Grasshopper uses this box to clip the preview, so it reflects the same cached geometry that
    /// is drawn.
    /// </summary>
    public override BoundingBox ClippingBox => Boundingbox;

    /// <summary>
    /// The arrow spacing in mm
    /// </summary>
    public static double ApproxArrowSpacing { get; set; } = 300.0;

    /// <summary>
    /// Container for one load's preview geometry, tagged with the scaling factor it was built with
    /// so the owner can detect stale caches.
    /// </summary>
    public class LineLoadDisplayProxy : LoadDisplayProxy
    {
        private readonly List<Line> shafts = new();
        public readonly List<double> forces = new();
        public readonly List<Line> momentShafts = new();
        public readonly List<Arc> arcs = new();
        public readonly List<double> bendingMoments = new();
        public readonly List<Brep> surfaces = new();
        /// <summary>
        /// A mutable struct kept as a field rather than a property, so the in-place Union calls in
        /// AddShaft update the stored box instead of a copy.
        /// </summary>
        public BoundingBox BoundingBox = BoundingBox.Empty;
        /// <summary>
        /// Each label text is paired with the 3D point it is anchored to.
        /// </summary>
        public readonly List<Tuple<string, Point3d>> values = new();
        public IReadOnlyList<Line> Shafts => shafts;

        /// <summary>
        /// Stores the scaling factor through the base class, where the owner reads it back as
        /// GlobalScalingFactorUsed.
        /// </summary>
        public LineLoadDisplayProxy(double globalScalingFactorUsed) : base(globalScalingFactorUsed) { }

        /// <summary>
        ///     Adds a shaft to the shaft list and expands the boundingbox of the display proxy accordingly
        /// </summary>
        /// <param name="shaft"></param>
        public void AddShaft(Line shaft)
        {
            // Shafts are exposed read-only, so this method is the only way to add one, which keeps
            // the bounding box in step with the shaft list.
            shafts.Add(shaft);
            BoundingBox.Union(shaft.From);
            BoundingBox.Union(shaft.To);
        }
    }
}
