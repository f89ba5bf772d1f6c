/*
 * Wraps a PlateThermal load as Grasshopper data so it can pass between components, be cast to its
 * plate and be previewed in the viewport. Parameters pairs each exposed PlateThermal property,
 * found by reflection, with the Grasshopper parameter type used to read or write it. The preview
 * runs from PreviewText, which places a label on the plate's local coordinate system, to the wire
 * drawing and the clipping box, so all three read Value, Value.Plate and its coordinate system.
 */
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Rhino.Display;
using DalraVan.ModelObjects.Load;

namespace Pangolin.DataTypes;

public class PlateThermalType : BaseCSLoadType<PlateThermal> {
    /// <summary>
    /// Builds a new list on every call with six entries in a fixed order: Name, LoadCase, Plate,
    /// T1, T2 and Tref. Each entry takes one item, and its labels come from the string resources.
    /// </summary>
    public static IReadOnlyList<NorroRexPropertyParameter> Parameters() {
        List<NorroRexPropertyParameter> parameterList = new();

        //basic properties
        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.Name)),
            new Param_String {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.Name_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.Name_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.Name_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        // The load case and plate entries use the project's CSLoadCaseParam and CSPlateParam
        // instead of stock Grasshopper parameters.
        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.LoadCase)),
            new CSLoadCaseParam() {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.LoadCase_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.LoadCase_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.LoadCase_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        //specific properties
        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.Plate)),
            new CSPlateParam() {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.Plate_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.Plate_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.Plate_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        // T1, T2 and Tref are plain numbers; the preview label shows T1/T2 as a pair, followed by
        // Tref with a C suffix.
        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.T1)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.T1_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.T1_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.T1_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.T2)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.T2_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.T2_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.T2_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        parameterList.Add(new NorroRexPropertyParameter(typeof(PlateThermal).GetProperty(nameof(PlateThermal.Tref)),
            new Param_Number {
                Name = Pangolin.Resources.Strings.Loads.PlateThermal.Tref_Name,
                NickName = Pangolin.Resources.Strings.Loads.PlateThermal.Tref_NickName,
                Description = Pangolin.Resources.Strings.Loads.PlateThermal.Tref_Description,
                Access = Grasshopper.Kernel.GH_ParamAccess.item
            }));

        return parameterList;
    }

    /// <summary>
    /// An empty wrapper holds a null load until a value is assigned.
    /// </summary>
    public PlateThermalType() {
        Value = null;
    }

    //cannot use implicit type cast within constructor
    public PlateThermalType(PlateThermal value) {
        Value = value;
    }

    //copy constructor
    public PlateThermalType(PlateThermalType source) {
        Value = source.Value;
    }

    /// <summary>
    /// Duplicate goes through the copy constructor, which builds no new PlateThermal and only takes
    /// over whatever Value the source holds.
    /// </summary>
    public override IGH_Goo Duplicate() {
        return new PlateThermalType(this);
    }

    /// <summary>
    /// Only a cast to PlateType is supported, wrapping the load's plate; any other target type
    /// returns false to report that no cast happened.
    /// </summary>
    protected override bool CastToDerived<Q>(ref Q target) {
        if (typeof(Q) == typeof(PlateType)) {
            target = (Q) (object) new PlateType(Value.Plate);
            return true;
        }

        return false;
    }


    public Text3d PreviewText {
        get {
            // For T1 = 10, T2 = 20 and Tref = 5 the label reads "dT :[10/20], T.ref=5 C". It is
            // placed on the plate's local coordinate system, converted to a Rhino plane, with text
            // height 12.
            return new Text3d($"dT :[{Value.T1}/{Value.T2}], T.ref={Value.Tref} C",
                Util.Adapter.PlaneToPlane(Value.Plate.LocalCoordinateSystem.Value), 12);
        }
    }

    protected override void DrawViewportWiresDerived(Grasshopper.Kernel.GH_PreviewWireArgs args, System.Drawing.Color color) {
        // Only the label's text and the origin of its plane are used. The text is drawn as
        // screen-space 2D text at that point, and false leaves it not centered on the point.
        args.Pipeline.Draw2dText(PreviewText.Text, color, PreviewText.TextPlane.Origin, false);
    }

    protected override void DrawViewportMeshesDerived(Grasshopper.Kernel.GH_PreviewMeshArgs args, System.Drawing.Color color) {
        //can be left empty
    }

    public override string TypeName => Pangolin.Resources.Strings.Loads.PlateThermal.PlateThermalNick;
    public override string TypeDescription => Pangolin.Resources.Strings.Loads.PlateThermal.PlateThermalName;
    /// <summary>
    /// The box is taken from a fresh 3D text on every access, so it follows the plate's coordinate
    /// system even though the drawing itself is 2D text.
    /// </summary>
    public Rhino.Geometry.BoundingBox Boundingbox => PreviewText.BoundingBox;

    public override Rhino.Geometry.BoundingBox ClippingBox => Boundingbox;
}
