using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using Pangolin.Resources.Strings.Struct;
using Pangolin.DataTypes;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for haunched structural objects, supporting preview functionality.
    /// </summary>
    /// <remarks>This class extends <see cref="GH_Param{T}"/> and implements <see cref="IGH_PreviewObject"/> to
    /// provide preview features for haunched structural objects. It includes properties for customizing preview
    /// behavior, accessing clipping boundaries, and toggling visibility.</remarks>
    public class HaunchedMemberParam : GH_Param<HaunchedMemberType>, IGH_PreviewObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HaunchedMemberParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="HaunchedMemberParam"/> represents a parameter used to model a member
        /// that has a haunched geometry.</remarks>
        public HaunchedMemberParam() : base(HaunchedMember.HaunchName, HaunchedMember.HaunchNick, HaunchedMember.HaunchDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e81023f0-a54b-40d5-aa5d-11fa567c6440");

        /// <summary>
        /// Indicates whether the object is hidden from view.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Indicates whether the component supports real-time preview of operations.
        /// </summary>
        public bool IsPreviewCapable => true;

        /// <summary>
        /// Gets the bounding box that defines the clipping area for the current collection of haunched member elements.
        /// </summary>
        public BoundingBox ClippingBox
        {
            // The box is rebuilt from scratch on every read, so it always matches the current
            // volatile data and nothing is cached.
            get
            {
                // The box starts as the empty box so that the first union takes the first item's
                // box unchanged. With no data at all the result stays empty, and the viewport then
                // reserves no clipping space for this parameter.
                var box = BoundingBox.Empty;
                // AllData(true) skips null entries, so an empty branch or a null item never gets
                // dereferenced here.
                foreach (HaunchedMemberType goo in VolatileData.AllData(true))
                {
                    // Each item's box widens the running box. For example, boxes spanning x from 0
                    // to 1 and x from 5 to 6 union to x from 0 to 6.
                    box.Union(goo.ClippingBox);
                }

                // The box has to cover every item, otherwise parts of the preview could be clipped
                // away by the viewport.
                return box;
            }
        }

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // This class implements IGH_PreviewObject itself instead of inheriting a previewable
            // base, so it has to call the preview helpers directly.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Haunched members are drawn as wires in their own pass, so they stay visible in
            // wireframe display.
            Preview_DrawWires(args);
        }

        /// <summary>
        /// The icon is taken from embedded resources each time Grasshopper asks for it.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.HaunchedBeamParameter;

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
