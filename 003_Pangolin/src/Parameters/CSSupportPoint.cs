using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using static Pangolin.Resources.Strings.Struct.SupportPoint;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see
    /// cref="BaseCSPreviewableParam{SupportPointType, SupportPoint}"/> and serves as a
    /// foundational parameter for Norrorex-related operations. It includes properties and methods specific to
    /// rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class CSSupportPointParam : BaseCSPreviewableParam<SupportPointType,SupportPoint>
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
        public override Guid ComponentGuid => new Guid("dc6422f9-dd7d-4ec0-80d8-df2787967ed0");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PointSupportParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Point supports are drawn through the base helper, which draws each item that can be
            // previewed and skips the rest.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wires are drawn in a separate pass, so point supports still show in display modes
            // that hide meshes.
            Preview_DrawWires(args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSSupportPointParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="CSSupportPointParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see cref="BaseCSPreviewableParam{SupportPointType,
        /// SupportPoint}"/> and provides additional functionality tailored for Norrorex-related
        /// operations.</remarks>
        public CSSupportPointParam()
          : base(SupportPointName, SupportPointNick, SupportPointDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }
    }
}
