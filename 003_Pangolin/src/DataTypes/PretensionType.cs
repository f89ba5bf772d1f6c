/*
 * Wraps a Pretension load as Grasshopper data. A static table ties each Pretension property to an
 * input parameter, and the constructors and Duplicate carry the wrapped value. The preview draws
 * the pretension force as two opposed arrows at the midpoint of the beam's edge, oriented by the
 * beam's local coordinate system, with the force value as a label. The clipping box follows the
 * same beam edge.
 */
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.Loads.Pretension;
using DalraVan.CsMath;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using DalraVan.Constants;
using Pangolin.DataTypes.General;
using Grasshopper.Kernel.Parameters;

namespace Pangolin.DataTypes;

public class PretensionType : BaseCSLoadType<Pretension>
{
    /// <summary>
    /// Builds a new list on every call, pairing each Pretension property (found by reflection
    /// through nameof) with a single-item Grasshopper input: Name, LoadCase, Beam and Force, in
    /// that order.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters() => new List<NorroRexPropertyParameter>
    {
        new(typeof(Pretension).GetProperty(nameof(Pretension.Name)), new Param_String
            {
                Name = Name_Name,
                NickName = Name_NickName,
                Description = Name_Description, Access = Grasshopper.Kernel.GH_ParamAccess.item
            }),
        new(typeof(Pretension).GetProperty(nameof(Pretension.LoadCase)),
            new CSLoadCaseParam
            {
                Name = LoadCase_Name,
                NickName = LoadCase_NickName,
                Description = LoadCase_Description, Access = Grasshopper.Kernel.GH_ParamAccess.item
            }),
        new (typeof(Pretension).GetProperty(nameof(Pretension.Beam)), 
            new CSBeamParam
            {
                Name = Beam_Name,
                NickName = Beam_NickName,
                Description = Beam_Description, Access = Grasshopper.Kernel.GH_ParamAccess.item
            }),
        new (typeof(Pretension).GetProperty(nameof(Pretension.Force)), 
            new Param_Number
            {
                Name = Force_Name,
                NickName = Force_NickName,
                Description = Force_Description, Access = Grasshopper.Kernel.GH_ParamAccess.item
            })
    };
    #region Constructors

    public PretensionType()
    {
        Value = null;
    }
    public PretensionType(Pretension value)
    {
        Value = value;
    }

    public PretensionType(PretensionType source)
    {
        Value = source.Value;
    }

    #endregion

    /// <summary>
    /// Returns a new wrapper built by the copy constructor, holding the same Value as this one.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
        return new PretensionType(this);
    }

    /// <summary>
    /// Reports false for every target type, so this override adds no conversions.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
        return false;
    }

    protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args,
        System.Drawing.Color color)
    {
        // Any exception while drawing is swallowed, so one failing load loses only its own
        // preview.
        try
        {
            // GlobalOrigo is only a starting value for the out parameter, which the edge
            // evaluation overwrites.
            Point3D point = Point3D.GlobalOrigo;
            // A null Value, Beam or Edge makes the left side null, and ?? turns that into true.
            // Drawing then stops just as it does when evaluating the edge at parameter 0.5 fails.
            if (!Value?.Beam?.Edge?.EvaluateEdgeAtParameter(out point, 0.5) ?? true)
                return;

            Plane globalXy = Plane.GlobalXY;
            // Same null-or-failure rule; the beam's local axes at the midpoint give the arrow
            // direction (X) and the label offset (Z).
            if (!Value?.Beam?.GetLocalCoordinateSystemAtPoint(out globalXy, point) ?? true)
                return;

            // Each line runs from a point offset along local X back to the midpoint, with length
            // Force × ScalingFactor × 10. With Force 5 and factor 1, the left line starts 50 units
            // before the midpoint, and a negative Force swaps the sides the lines start from.
            Rhino.Geometry.Line left = new(Util.Adapter.Point3dToPoint3d(point -
                                                                         globalXy.X * (double)Value.Force *
                                                                         LoadDisplayProxy.ScalingFactor *
                                                                         10), Util.Adapter.Point3dToPoint3d(point));
            Rhino.Geometry.Line right = new(Util.Adapter.Point3dToPoint3d(point +
                                                                          globalXy.X * (double)Value.Force *
                                                                          LoadDisplayProxy.ScalingFactor *
                                                                          10), Util.Adapter.Point3dToPoint3d(point));


            args.Pipeline.DrawArrow(left, color, 0, .3);
            args.Pipeline.DrawArrow(right, color, 0, .3);
            // The label sits at left.To, which is the midpoint, lifted 20 units along local Z, and
            // uses the shared numeric format with a kN suffix.
            args.Pipeline.Draw2dText(Value.Force.ToString(Values.NumericFormat) + " kN", color,
                left.To + Util.Adapter.Vector3dToVector3d(globalXy.Z * 20.0), true, 16);
        }
        catch
        {
        }
    }

    protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args,
        System.Drawing.Color color)
    {
    }

    public override string TypeName
    {
        get => PretensionNick;
    }

    public override string TypeDescription
    {
        get => PretensionName;
    }

    public override Rhino.Geometry.BoundingBox ClippingBox
    {
        // With no beam edge the box is empty; otherwise the box comes from wrapping the edge in a
        // CSEdgeType.
        get => Value?.Beam?.Edge == null
            ? Rhino.Geometry.BoundingBox.Empty
            : new CSEdgeType(Value.Beam.Edge).Boundingbox;
    }
}
