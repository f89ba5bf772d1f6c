/*
 * Wraps a structural Release object as Grasshopper data and draws release symbols in the viewport.
 * Parameters maps each Release property, found by reflection, to a Grasshopper input parameter, so
 * components can build or take apart a Release generically. DrawRelease first places template
 * curves, defined in a local frame around the origin, onto a member's cross-section plane. It then
 * scales them and draws, for each degree of freedom whose type is not Fix, that degree's curve
 * group in the shared DisplayColor.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Util;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;
using System.Linq;
using static Pangolin.Resources.Strings.Struct.Release;

/// <summary>
/// The Value property comes from the generic base type. This type adds copying, casting to the raw
/// Release, and the symbol templates.
/// </summary>
public class ReleaseType : BaseCSType<Release>
{
    /// <summary>
    /// Builds a new list on every call with eight entries in a fixed order: Name, X, Y, Z, XX, YY,
    /// ZZ, W. Name becomes a text parameter and the other seven become numbers, all with item
    /// access. Labels come from the Release resource strings.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
        var output = new List<NorroRexPropertyParameter>();
        output.Add(new(typeof(Release).GetProperty(nameof(Release.Name)!)!, new Param_String { Name = Name_Name, NickName = Name_NickName, Description = Name_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.X)!)!, new Param_Number { Name = X_Name, NickName = X_NickName, Description = X_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.Y)!)!, new Param_Number { Name = Y_Name, NickName = Y_NickName, Description = Y_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.Z)!)!, new Param_Number { Name = Z_Name, NickName = Z_NickName, Description = Z_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.XX)!)!, new Param_Number { Name = XX_Name, NickName = XX_NickName, Description = XX_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.YY)!)!, new Param_Number { Name = YY_Name, NickName = YY_NickName, Description = YY_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.ZZ)!)!, new Param_Number { Name = ZZ_Name, NickName = ZZ_NickName, Description = ZZ_Description, Access = GH_ParamAccess.item }));
        output.Add(new(typeof(Release).GetProperty(nameof(Release.W)!)!, new Param_Number { Name = W_Name, NickName = W_NickName, Description = W_Description, Access = GH_ParamAccess.item }));
        return output;
    }

    /// <summary>
    /// Leaves the wrapper without a Release; the null-forgiving operator only silences the nullable
    /// warning.
    /// </summary>
    public ReleaseType()
    {
        Value = null!;
    }

    public ReleaseType(Release value)
    {
        Value = value;
    }

    /// <summary>
    /// Takes the source's Value as it is. Duplicate builds its result through this constructor.
    /// </summary>
    public ReleaseType(ReleaseType source)
    {
        Value = source.Value;
    }

    public override IGH_Goo Duplicate()
    {
        return new ReleaseType(this);
    }

    /// <summary>
    /// Only a target of exactly type Release succeeds. Passing the value through object is what
    /// lets it be cast to the open generic Q. Any other target returns false and leaves target
    /// unchanged.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
        if (typeof(Q) == typeof(Release))
        {
            object ptr = Value;
            target = (Q)ptr;
            return true;
        }

        return false;
    }

    public override string TypeName => ReleaseNick;
    public override string TypeDescription => ReleaseName;

    /// <summary>
    /// Base size 2. When scaledToView is set, it is multiplied by the camera distance divided by
    /// 10000, so a camera 5000 units away gives 2 × 0.5 = 1. The global scaling factor is applied
    /// on top of this in the scale transform.
    /// </summary>
    public static void DrawRelease(Release release, Rhino.Geometry.Plane crossSectionPlane, bool endPoint, Grasshopper.Kernel.GH_PreviewWireArgs args, bool scaledToView = false)
    {
        double scalingFactor = 2;
        scalingFactor *= scaledToView ? args.Viewport.CameraLocation.DistanceTo(crossSectionPlane.Origin) / 10000 : 1;
        // At a member's end, the plane is turned half a turn about its own Y axis, which flips its
        // X and Z so the symbols face the other way. The plane is a struct parameter, so the
        // caller's plane is not changed.
        if (endPoint) crossSectionPlane.Rotate(Math.PI, crossSectionPlane.YAxis);
        var elemTransform = Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, crossSectionPlane);
        // Transforms compose right to left: each curve is first mapped from world XY onto the
        // section plane, then scaled about the plane origin.
        var doubleReleaseSymbolTransform = Rhino.Geometry.Transform.Scale(crossSectionPlane.Origin, scalingFactor * GlobalMenuItemContainer.GlobalScalingFactor) * elemTransform;

        // Each of the seven blocks below draws its curve group only when that degree of freedom is
        // not Fix. A fully fixed release draws nothing.
        if (release.X_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesX)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.Y_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesY)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.Z_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesZ)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.XX_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesXX)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.YY_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesYY)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.ZZ_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesZZ)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }

        if (release.W_type != DalraVan.Constants.eReleaseType.Fix)
        {
            foreach (var crv in ReleaseCurvesW)
            {
                var restCrv = crv.DuplicateCurve();
                restCrv.Transform(doubleReleaseSymbolTransform);
				args.Pipeline.DrawCurve(restCrv, DisplayColor);
            }
        }
    }

    /// <summary>
    /// Two segments parallel to local X, from (0,0,100) to (100,0,100) and from (0,0,-100) to
    /// (100,0,-100). Every template property builds new curve objects on each access.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesX =>
		new Rhino.Geometry.Curve[] { new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(0, 0, 100, 100, 0, 100)),
									 new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(0, 0, -100, 100, 0, -100)) };

    /// <summary>
    /// One segment along local Z at x = 100, from (100,0,100) to (100,0,-100).
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesZ =>
		new Rhino.Geometry.Curve[] { new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(100, 0, 100, 100, 0, -100)) };

    /// <summary>
    /// The Z segment turned 90° about X. It becomes (100,-100,0) to (100,100,0), a segment along
    /// local Y.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesY => RotateCurves(ReleaseCurvesZ);

    /// <summary>
    /// A full circle through three points in the plane x = 100, centred at (100,0,0) with radius
    /// 100.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesXX =>
		new Rhino.Geometry.Curve[]  { new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Circle(new Rhino.Geometry.Point3d(100, 0, 100), new Rhino.Geometry.Point3d(100, 100, 0), new Rhino.Geometry.Point3d(100, 0, -100))) };

    /// <summary>
    /// A half circle in the plane y = 0 from (100,0,100) through (200,0,0) to (100,0,-100), bulging
    /// toward +X.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesYY =>
		new Rhino.Geometry.Curve[]  { new Rhino.Geometry.ArcCurve(new Rhino.Geometry.Arc(new Rhino.Geometry.Point3d(100, 0, 100), new Rhino.Geometry.Point3d(200, 0, 0), new Rhino.Geometry.Point3d(100, 0, -100))) };

    /// <summary>
    /// The YY arc turned 90° about X: (100,-100,0) through (200,0,0) to (100,100,0), lying in the
    /// plane z = 0.
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesZZ => RotateCurves(ReleaseCurvesYY);

    /// <summary>
    /// Two crossing diagonals forming an X in the plane x = 50: from (50,50,50) to (50,-50,-50) and
    /// from (50,50,-50) to (50,-50,50).
    /// </summary>
    public static Rhino.Geometry.Curve[] ReleaseCurvesW =>
		new Rhino.Geometry.Curve[]  { new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(50, 50, 50, 50, -50, -50)),
									  new Rhino.Geometry.LineCurve(new Rhino.Geometry.Line(50, 50, -50, 50, -50, 50)) };

    /// <summary>
    /// Rotates duplicates a quarter turn about the world X axis through the origin. The input
    /// curves are left as they were.
    /// </summary>
    private static Rhino.Geometry.Curve[] RotateCurves(Rhino.Geometry.Curve[] curves)
    {
        var returnList = new List<Rhino.Geometry.Curve>();
        foreach (var crv in curves)
        {
            var newCrv = crv.DuplicateCurve();
            newCrv.Rotate(Math.PI / 2, Rhino.Geometry.Vector3d.XAxis, Rhino.Geometry.Point3d.Origin);
            returnList.Add(newCrv);
        }

        return returnList.ToArray();
    }

	/// <summary>
	/// Static, so one setting applies to every DrawRelease call. The default is black.
	/// </summary>
	public static System.Drawing.Color DisplayColor { get; set; } = System.Drawing.Color.Black;
}
