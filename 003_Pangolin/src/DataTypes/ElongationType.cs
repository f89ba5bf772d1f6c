/*
 * Wraps a beam elongation load for Grasshopper. Parameters lists four single-item inputs: name,
 * load case, beam and change in length. Each one is bound by reflection to the load property of
 * the same name. The preview is one text label near the beam, the clipping box is taken from the
 * beam's edge, and the type converts to no other type.
 */
using DalraVan.ModelObjects.Load;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RhAdapter = Pangolin.Util.Adapter;
using SmCsMath = DalraVan.CsMath;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using DalraVan.Constants;
using System.Drawing;
using System.Reflection;

namespace Pangolin.DataTypes;

public class ElongationType : BaseCSLoadType<Elongation>
{
    /// <summary>
    /// The collection initializer keeps the entries in the order written; the null-forgiving
    /// operator on each GetProperty call assumes the named property exists on Elongation.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
        return new List<NorroRexPropertyParameter>
        {
            new(typeof(Elongation).GetProperty(nameof(Elongation.Name))!, new Param_String()
                {
                    Name = Pangolin.Resources.Strings.Loads.Elongation.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.Elongation.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.Elongation.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }
            ),
            new(typeof(Elongation).GetProperty(nameof(Elongation.LoadCase))!, new CSLoadCaseParam()
                {
                    Name = Pangolin.Resources.Strings.Loads.Elongation.LoadCase_Name,
                    NickName = Pangolin.Resources.Strings.Loads.Elongation.LoadCase_NickName,
                    Description = Pangolin.Resources.Strings.Loads.Elongation.LoadCase_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }
            ),
            new(typeof(Elongation).GetProperty(nameof(Elongation.Beam))!, new CSBeamParam()
                {
                    Name = Pangolin.Resources.Strings.Loads.Elongation.Beam_Name,
                    NickName = Pangolin.Resources.Strings.Loads.Elongation.Beam_NickName,
                    Description = Pangolin.Resources.Strings.Loads.Elongation.Beam_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }
            ),
            new(typeof(Elongation).GetProperty(nameof(Elongation.DeltaLength))!, new Param_Number()
                {
                    Name = Pangolin.Resources.Strings.Loads.Elongation.DeltaLength_Name,
                    NickName = Pangolin.Resources.Strings.Loads.Elongation.DeltaLength_NickName,
                    Description = Pangolin.Resources.Strings.Loads.Elongation.DeltaLength_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }
            )
        };
    }

    public ElongationType() => Value = null!;
    public ElongationType(Elongation value) => Value = value;
    public ElongationType(ElongationType source) => Value = source.Value;

    public override IGH_Goo Duplicate() => new ElongationType(this);

    /// <summary>
    /// No conversions are offered: every target type returns false.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target) => false;
    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color)
    {
        // The label is placed 10 units along the negative local Z axis from the beam's local
        // origin; for example, origin (0,0,0) with Z = (0,0,1) puts it at (0,0,-10).
        Point3d location = RhAdapter.Point3dToPoint3d(Value.Beam.LocalCoordinateSystem.O + Value.Beam.LocalCoordinateSystem.Z * -10);
        // The text reads "dL = <value>mm" in the shared numeric format, middle-justified on that
        // point, in the load case colour when one is set.
        args.Pipeline.Draw2dText($"dL = {Value.DeltaLength.ToString(Values.NumericFormat)}mm", color, location, true);
    }

    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
    {
    }

    public override string TypeName { get => Pangolin.Resources.Strings.Loads.Elongation.ElongationNick; }
    public override string TypeDescription { get => Pangolin.Resources.Strings.Loads.Elongation.ElongationName; }

    public override BoundingBox ClippingBox
    {
        get
        {
            // Bounds come from the beam's edge, not from the label; a null value, beam or edge
            // gives BoundingBox.Empty.
            if (Value?.Beam?.Edge != null)
                return new CSEdgeType(Value.Beam.Edge).Boundingbox;
            return BoundingBox.Empty;
        }
    }
}
