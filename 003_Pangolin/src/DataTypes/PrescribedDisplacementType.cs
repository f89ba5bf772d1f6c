/*
 * Wraps a PrescribedDisplacement as Grasshopper data and previews it as three translation arrows
 * and three rotation arcs at the load's point. GetArrowShafts computes that geometry into a
 * display proxy that the drawing and bounding-box code share. The DisplayProxy property builds it
 * lazily, and the Value setter drops it, so a new value forces a rebuild on next use. The proxy's
 * lists are index-aligned: shafts go with forces in X, Y, Z order and arcs go with bendingMoments
 * in XX, YY, ZZ order. The draw loops rely on that pairing.
 */
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Arc = Rhino.Geometry.Arc;
using Transform = Rhino.Geometry.Transform;
using BoundingBox = Rhino.Geometry.BoundingBox;

namespace Pangolin.DataTypes;

public class PrescribedDisplacementType : BaseCSLoadType<PrescribedDisplacement> {
    /// <summary>
    /// Builds a fresh list of nine entries in a fixed order: Name, LoadCase, the structural member,
    /// the local coordinate system, the translations X, Y, Z and the rotations XX, YY, ZZ. Each
    /// entry pairs a reflected property with a single-item Grasshopper parameter.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters() {
        List<NorroRexPropertyParameter> parameterList = new();

        //basic properties
        parameterList.Add(new NorroRexPropertyParameter(
            typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.Name)),
            new Param_String {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Name_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Name_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Name_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(
            typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.LoadCase)),
            new CSLoadCaseParam() {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.LoadCase_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.LoadCase_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.LoadCase_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));


        //specific properties

        parameterList.Add(new NorroRexPropertyParameter(
            typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.StructuralMember)),
            new CSStructuralObjectParam() {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.StructuralMember_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.StructuralMember_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.StructuralMember_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        // The local coordinate system is read as a plane, and its X and Y axes orient the whole
        // preview in GetArrowShafts.
        parameterList.Add(new NorroRexPropertyParameter(
            typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.LocalCoordinateSystem)),
            new Param_Plane {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.CoordinateSys_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.CoordinateSys_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.CoordinateSys_Description,
                Access =  Grasshopper.Kernel.GH_ParamAccess.item
            }));

        // When drawn, the translations are labelled in mm and the rotations XX, YY, ZZ in deg.
        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.X)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.X_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.X_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.X_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.Y)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Y_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Y_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Y_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.Z)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Z_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Z_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.Z_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.XX)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.XX_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.XX_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.XX_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.YY)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.YY_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.YY_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.YY_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PrescribedDisplacement).GetProperty(nameof(PrescribedDisplacement.ZZ)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.ZZ_Name,
                NickName = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.ZZ_NickName,
                Description = Pangolin.Resources.Strings.Loads.PrescribedDisplacement.ZZ_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        return parameterList;
    }

    /// <summary>
    /// Cached preview geometry; null means it must be rebuilt from the current Value.
    /// </summary>
    private NodeLoadType.NodeLoadDisplayProxy _displayProxy;
    /// <summary>
    /// Reading this calls GetArrowShafts when the cache is empty, so drawing and ClippingBox both
    /// build the geometry on first use.
    /// </summary>
    private NodeLoadType.NodeLoadDisplayProxy DisplayProxy {
        get {
            if (_displayProxy == null) {
                GetArrowShafts();
            }
            return _displayProxy;
        }
    }

    /// <summary>
    /// Assigning a value first clears the cached geometry, so the preview cannot show arrows from
    /// an earlier load; the constructors also go through this setter.
    /// </summary>
    public override PrescribedDisplacement Value {
        get => base.Value;
        set {
            _displayProxy = null;
            base.Value = value;
        }
    }

    public PrescribedDisplacementType() {
        Value = null;
    }
    //cannot use implicit type cast within constructor
    public PrescribedDisplacementType(PrescribedDisplacement value) {
        Value = value;
    }
    //copy constructor
    public PrescribedDisplacementType(PrescribedDisplacementType source) {
        // The copy takes the source's Value but not its cached geometry, which it rebuilds on its
        // own first use.
        Value = source.Value;
    }

    public override IGH_Goo Duplicate() {
        return new PrescribedDisplacementType(this);
    }

    /// <summary>
    /// Only a cast to CSPointType is supported, wrapping the load's point; other targets return
    /// false.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target) {
        if (typeof(Q) == typeof(CSPointType)) {
            target = (Q) (object) new CSPointType(Value.Point);
            return true;
        }

        return false;
    }


    protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args, System.Drawing.Color color) {
        // Index i pairs a shaft with its translation value. Zero components are skipped entirely,
        // so they get neither an arrow nor a label.
        for (int i = 0; i < DisplayProxy.Shafts.Count; i++) {
            if (DisplayProxy.forces[i] != 0) {
                // The arrowhead sits at the shaft's end, which is the placement point. The label
                // is centered on the shaft's tail with text height 16.
                args.Pipeline.DrawArrow(DisplayProxy.Shafts[i], color, 0, 0.3);
                args.Pipeline.Draw2dText(DisplayProxy.forces[i].ToString(Values.NumericFormat) + " mm", color, DisplayProxy.Shafts[i].From, true, 16);
            }
        }

        for (int i = 0; i < DisplayProxy.Arcs.Count; i++) {
            // A zero rotation draws nothing. Otherwise the arc is drawn with a short arrow that
            // starts at the arc's start point and points against its tangent there, with a length
            // of 100 times the global scaling factor. This marks the arc's direction, and the
            // value is labelled at the arc's end.
            if (DisplayProxy.bendingMoments[i] != 0) {
                args.Pipeline.DrawArc(DisplayProxy.Arcs[i], color);
                args.Pipeline.DrawArrow(
                    new Rhino.Geometry.Line(DisplayProxy.Arcs[i].StartPoint, -DisplayProxy.Arcs[i].TangentAt(0), 100 * LoadDisplayProxy.ScalingFactor), color, 0, 1);
                args.Pipeline.Draw2dText(DisplayProxy.bendingMoments[i].ToString(Values.NumericFormat) + " deg", color, DisplayProxy.Arcs[i].EndPoint, true, 16);
            }
        }
    }

    protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args, System.Drawing.Color color) {
        //can be left empty
    }

    /// <summary>
    /// Builds the preview in world coordinates with the placement point at the origin, then maps
    /// all of it onto a plane through the load's point. This lays every shape out as if the local
    /// axes were world X, Y and Z. Each call creates a new proxy, so calling again replaces the
    /// geometry rather than extending it.
    /// </summary>
    public void GetArrowShafts() {
        _displayProxy = new NodeLoadType.NodeLoadDisplayProxy(LoadDisplayProxy.ScalingFactor);

        Rhino.Geometry.Point3d placementPt = Pangolin.Util.Adapter.Point3dToPoint3d(Value.Point.Value);
        Point3d tmpPt = placementPt;

        // The plane's normal follows from the local X and Y axes passed here, so the local Z
        // direction is X cross Y.
        Rhino.Geometry.Plane plane = new(tmpPt, Pangolin.Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.X), Pangolin.Util.Adapter.Vector3dToVector3d(Value.LocalCoordinateSystem.Value.Y));
        if (Value.StructuralMember is Beam beam && new BeamType(beam).GetRotatedSectionPlaneAtPoint(out Rhino.Geometry.Plane sectionPlane, placementPt)) {
            SectionType tmpSect = new(beam.Section);
            double heightHalf = 0;
            double widthHalf = 0;

            plane.Translate(sectionPlane.XAxis * heightHalf);
            plane.Translate(sectionPlane.YAxis * widthHalf);
        }
        // This transform carries world X, Y, Z onto the plane's axes and the world origin onto the
        // placement point.
        Transform transform = Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, plane);

        // Each shaft runs from the negated, scaled component to the origin, so the arrow ends at
        // the placement point and points the way the displacement acts. For example, X = 2 with
        // scaling 1 gives a line from (-20, 0, 0) to (0, 0, 0), of length 20.
        Rhino.Geometry.Line xShaftEnd = new(new Point3d(-Value.X * _displayProxy.GlobalScalingFactorUsed * 10, 0, 0), Point3d.Origin);
        Rhino.Geometry.Line yShaftEnd = new(new Point3d(0, -Value.Y * _displayProxy.GlobalScalingFactorUsed * 10, 0), Point3d.Origin);
        Rhino.Geometry.Line zShaftEnd = new(new Point3d(0, 0, -Value.Z * _displayProxy.GlobalScalingFactorUsed * 10), Point3d.Origin);

        // Each rotation arc has a radius of 100 times the scaling factor, sweeps three quarters of
        // a turn and lies in the plane normal to its axis. The sign of the sweep follows the sign
        // of the rotation, and zero is treated like a positive value.
        Rhino.Geometry.Arc xxArc = new(Rhino.Geometry.Plane.WorldYZ, 100 * _displayProxy.GlobalScalingFactorUsed, ((Value.XX < 0 ? 1.5 : -1.5) * Math.PI));
        Rhino.Geometry.Arc yyArc = new(Rhino.Geometry.Plane.WorldZX, 100 * _displayProxy.GlobalScalingFactorUsed, ((Value.YY < 0 ? 1.5 : -1.5) * Math.PI));
        Rhino.Geometry.Arc zzArc = new(Rhino.Geometry.Plane.WorldXY, 100 * _displayProxy.GlobalScalingFactorUsed, ((Value.ZZ < 0 ? 1.5 : -1.5) * Math.PI));


        // Each arc is moved to the middle of its shaft by half the shaft length, against the sign
        // of the component. X = 2 gives length 20 and a shift to x = -10, X = -2 gives a shift to
        // x = +10, and X = 0 leaves the arc at the origin.
        xxArc.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(xShaftEnd.Length / (Value.X < 0 ? 2 : -2), 0, 0)));
        yyArc.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, yShaftEnd.Length / (Value.Y < 0 ? 2 : -2), 0)));
        zzArc.Transform(Rhino.Geometry.Transform.Translation(new Vector3d(0, 0, zShaftEnd.Length / (Value.Z < 0 ? 2 : -2))));

        // Each arc is added right before its rotation value, so the two lists stay index-aligned
        // for drawing.
        xxArc.Transform(transform);
        _displayProxy.AddArc(xxArc);
        _displayProxy.bendingMoments.Add(Value.XX);
        yyArc.Transform(transform);
        _displayProxy.AddArc(yyArc);
        _displayProxy.bendingMoments.Add(Value.YY);
        zzArc.Transform(transform);
        _displayProxy.AddArc(zzArc);
        _displayProxy.bendingMoments.Add(Value.ZZ);

        // Shafts are added in X, Y, Z order and the forces in the same order; changing one order
        // without the other would attach labels to the wrong arrows.
        xShaftEnd.Transform(transform);
        yShaftEnd.Transform(transform);
        zShaftEnd.Transform(transform);
        _displayProxy.AddShaft(xShaftEnd);
        _displayProxy.AddShaft(yShaftEnd);
        _displayProxy.AddShaft(zShaftEnd);
        _displayProxy.forces.Add(Value.X);
        _displayProxy.forces.Add(Value.Y);
        _displayProxy.forces.Add(Value.Z);
    }

    public override string TypeName => Pangolin.Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementNick;
    public override string TypeDescription => Pangolin.Resources.Strings.Loads.PrescribedDisplacement.PrescribedDisplacementName;
    /// <summary>
    /// Reading the box builds the geometry if needed, so the clipping box covers the arrows and
    /// arcs of the current Value.
    /// </summary>
    public BoundingBox Boundingbox => DisplayProxy.BoundingBox;
    public override BoundingBox ClippingBox => Boundingbox;

}
