using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using static Pangolin.Resources.Strings.Struct.Edge;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see
    /// cref="BaseCSPreviewableParam{SupportEdgeType, SupportEdge}"/> and serves as a
    /// foundational parameter for Norrorex-related operations. It includes properties and methods specific to
    /// rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class CSSupportEdgeParam : BaseCSPreviewableParam<SupportEdgeType, SupportEdge>
    {
        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. Options
        /// include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary, and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.EdgeSupportParameter;

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b2f04b5e-bce2-4ff9-aebc-cede75a9f933");

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Edge supports are drawn through the shared base preview helper, so they look
            // consistent with every other previewable parameter in the plug-in.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wires are drawn in a separate pass, which keeps support edges visible in wireframe
            // display modes.
            Preview_DrawWires(args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSSupportEdgeParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="CSSupportEdgeParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see cref="BaseCSPreviewableParam{SupportEdgeType, SupportEdge}"/>
        /// and provides additional functionality tailored for Norrorex-related operations.</remarks>
        public CSSupportEdgeParam()
          : base(SupportEdgeName, SupportEdgeNick, SupportEdgeDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }
    }
}
