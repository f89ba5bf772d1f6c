using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using static Pangolin.Resources.Strings.Struct.SupportPlate;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see cref="BaseCSPreviewableParam{SupportPlateType, SupportPlate}"/> and
    /// serves as a foundational parameter for Norrorex-related operations. It includes properties and methods specific
    /// to rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class CSSupportPlateParam : BaseCSPreviewableParam<SupportPlateType,SupportPlate>
    {
        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases
        /// you will want to make your component visible, although there are some cases where you might want to hide a
        /// certain component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b583f5c6-2cf6-46f8-978f-5bc3cc2a86f5");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateSupportParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Plate supports are drawn through the base helper. Empty data produces no drawing and
            // no error.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // The wire pass runs separately from the mesh pass, so plate support outlines stay
            // visible in wireframe modes.
            Preview_DrawWires(args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSSupportPlateParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="CSSupportPlateParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see cref="BaseCSPreviewableParam{SupportPlateType,
        /// SupportPlate}"/> and provides additional functionality tailored for Norrorex-related
        /// operations.</remarks>
        public CSSupportPlateParam()
          : base(SupportPlateName, SupportPlateNick, SupportPlateDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }
    }
}
