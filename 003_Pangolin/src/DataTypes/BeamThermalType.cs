/*
 * Wraps a beam thermal load for Grasshopper so it can be given inputs, converted and previewed.
 * Parameters lists name, load case, beam, T1, T2, Tref and direction, each a single-item input
 * bound by reflection to the load property of the same name. CastToDerived turns the load into its
 * beam or its edge. PreviewText builds a label from the beam's local coordinate system, and both
 * the wire preview and the clipping box read that label. Drawing and bounds therefore need a value
 * whose beam is set.
 */
using DalraVan.ModelObjects.Load;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using RhAdapter = Pangolin.Util.Adapter;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using DalraVan.Constants;
using System.Drawing;
using System.Reflection;

namespace Pangolin.DataTypes;

public class BeamThermalType : BaseCSLoadType<BeamThermal>
{
    /// <summary>
    /// Each entry pairs a property looked up by name on BeamThermal with the Grasshopper parameter
    /// that feeds it; the null-forgiving operator only silences the compiler, so a renamed property
    /// would make GetProperty return null here.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
    {
        List<NorroRexPropertyParameter> parameters = [];
        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Name))!, new Param_String()
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.Name_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.Name_NickName,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.Name_Description,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.LoadCase))!, new CSLoadCaseParam()
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.LoadCase_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.LoadCase_NickName,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.LoadCase_Description,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Beam))!, new CSBeamParam()
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.BeamParam_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.BeamParam_Nick,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.BeamParam_Desc,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.T1))!, new Param_Number()
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.T1_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.T1_NickName,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.T1_Description,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.T2))!, new Param_Number()
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.T2_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.T2_NickName,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.T2_Description,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        parameters.Add(new NorroRexPropertyParameter(
            typeof(BeamThermal).GetProperty(nameof(BeamThermal.Tref))!, new Param_Number()
            {
                Name = Pangolin.Resources.Strings.Loads.BeamThermal.Tref_Name,
                NickName = Pangolin.Resources.Strings.Loads.BeamThermal.Tref_NickName,
                Description = Pangolin.Resources.Strings.Loads.BeamThermal.Tref_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            })
        );

        // Direction falls back to LeftRight (Y) when the input gives no value.
        parameters.Add(new NorroRexPropertyParameter(typeof(BeamThermal).GetProperty(nameof(BeamThermal.Direction))!, new EnumParam<ThermalDirection>(ThermalDirection.LeftRight)
        {
            Name = Pangolin.Resources.Strings.Loads.BeamThermal.Direction_Name,
            NickName = Pangolin.Resources.Strings.Loads.BeamThermal.Direction_NickName,
            Description = Pangolin.Resources.Strings.Loads.BeamThermal.Direction_Description,
            Access = Grasshopper.Kernel.GH_ParamAccess.item
        }));

        return parameters;
    }

    /// <summary>
    /// The parameterless constructor leaves Value null, so members that read Value.Beam need a
    /// value to be assigned first.
    /// </summary>
    public BeamThermalType() => Value = null!;
    public BeamThermalType(BeamThermal value) => Value = value;
    public BeamThermalType(BeamThermalType source) => Value = source.Value;

    /// <summary>
    /// Duplicate goes through the copy constructor, which takes the source's Value.
    /// </summary>
    public override IGH_Goo Duplicate() => new BeamThermalType(this);

    /// <summary>
    /// Two targets are handled: BeamType built from the load's beam and CSEdgeType built from the
    /// load's Edge; any other target type gives false.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target)
    {
        if (typeof(Q) == typeof(BeamType))
        {
            target = (Q)(object)(new BeamType(Value.Beam));
            return true;
        }
        if (typeof(Q) == typeof(CSEdgeType))
        {
            target = (Q)(object)(new CSEdgeType(Value.Edge));
            return true;
        }
        return false;
    }

    public Text3d PreviewText
    {
        get
        {
            // The beam's local plane is rotated a quarter turn (π/2) about its own X axis, then
            // moved 10 units along the rotated Y axis, which sets the label apart from the beam.
            Plane plane = RhAdapter.PlaneToPlane(Value.Beam.LocalCoordinateSystem.Value.Rotate(Value.Beam.LocalCoordinateSystem.Value.X, Math.PI / 2));
            plane.Translate(plane.YAxis * 10);
            // Any direction other than TopBottom (Z) is labelled Y; for example T1=20, T2=30, Tref=10 shows
            // "dT Y:[20/30], T.ref=10 C".
            return new Text3d($"dT {(Value.Direction == ThermalDirection.TopBottom ? "Z" : "Y")}:[{Value.T1}/{Value.T2}], T.ref={Value.Tref} C", plane, Values.LabelFontSize);
        }
    }

    /// <summary>
    /// The wire pass draws only the label text at the plane's origin, in the load case colour when
    /// one is set; the mesh pass draws nothing.
    /// </summary>
    protected override void DrawViewportWiresDerived(GH_PreviewWireArgs args, Color color) => args.Pipeline.Draw2dText(PreviewText.Text, color, PreviewText.TextPlane.Origin, false);
    protected override void DrawViewportMeshesDerived(GH_PreviewMeshArgs args, Color color)
    {
    }

    public override string TypeName { get => Pangolin.Resources.Strings.Loads.BeamThermal.BeamThermalNick; }
    public override string TypeDescription { get => Pangolin.Resources.Strings.Loads.BeamThermal.BeamThermalName; }

    /// <summary>
    /// These bounds are the label's, so the clipping box follows the text position rather than the
    /// beam itself.
    /// </summary>
    public BoundingBox Boundingbox { get => PreviewText.BoundingBox; }

    public override BoundingBox ClippingBox { get => Boundingbox; }
}
