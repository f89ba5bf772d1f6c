using System;
using System.Drawing;
using Grasshopper.Kernel;
using static Pangolin.Resources.Strings.Struct.Diaphragm;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see cref="BaseCSPreviewableParam{DiaphragmType, Diaphragm}"/> and
    /// serves as a foundational parameter for Norrorex-related operations. It includes properties and methods specific
    /// to rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class DiaphragmParam : BaseCSPreviewableParam<DiaphragmType, Diaphragm>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiaphragmParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="DiaphragmParam"/> class is used to pass diaphragms of a Norrorex
        /// model between components.</remarks>
        public DiaphragmParam()
          : base(DiaphragmName, DiaphragmNick, DiaphragmDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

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
        public override Guid ComponentGuid => new Guid("a0614d92-fe6a-4181-b923-dd5c50b15961");
        /// <summary>
        /// The icon is read from embedded resources each time Grasshopper requests it.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DiaphragmParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Diaphragms are drawn through the shared base preview helper, the same as the other
            // previewable structural parameters.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // The wire pass is kept separate so diaphragm outlines show in wireframe display.
            Preview_DrawWires(args);
        }
    }
}
