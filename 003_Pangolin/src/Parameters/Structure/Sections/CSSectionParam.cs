using Grasshopper.Kernel;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Sections;
using System;
using System.Drawing;
using static Pangolin.Resources.Strings.Struct.Section;

namespace Pangolin.Parameters.Structure.Sections
{
    /// <summary>
    /// Represents a parameter for sections in a structural model.
    /// </summary>
    /// <remarks>The <see cref="CSSectionParam"/> class is used within the Norrorex framework to pass
    /// structural sections between components and supports preview capabilities in the Grasshopper
    /// interface.</remarks>
    public class CSSectionParam : BaseCSPreviewableParam<SectionType, Section>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSSectionParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="CSSectionParam"/> class is used within the Norrorex framework to define and
        /// manage structural sections.</remarks>
        public CSSectionParam()
          : base(SectionName, SectionNick, SectionDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("05150080-9298-46dd-bcce-2882e82cbceb");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionParameter;

        /// <summary>
        /// Gets the Exposure level of the component, determining its visibility in the Grasshopper UI.
        /// </summary>
        /// <remarks>The Exposure property controls how visible the component is in the Grasshopper UI, 
        /// with options ranging from <see cref="GH_Exposure.primary"/> (the most visible)  
        /// to <see cref="GH_Exposure.hidden"/> (the least visible).</remarks>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Sections are drawn through the base helper, so each section item draws its own
            // preview geometry.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wires are drawn in their own pass, so section outlines stay visible in wireframe
            // display.
            Preview_DrawWires(args);
        }
    }
    
}
