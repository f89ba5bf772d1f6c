using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using static Pangolin.Resources.Strings.Struct.Plate;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see cref="BaseCSPreviewableParam{PlateType, Plate}"/> and serves as a
    /// foundational parameter for Norrorex-related operations and visualizations. It includes properties and methods
    /// specific to rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class CSPlateParam : BaseCSPreviewableParam<PlateType, Plate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSPlateParam"/> class, representing a parameter for Norrorex
        /// objects within the system.
        /// </summary>
        /// <remarks>The <see cref="CSPlateParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see
        /// cref="BaseCSPreviewableParam{PlateType, Plate}"/> and provides additional functionality
        /// tailored for Norrorex-related operations and visualizations.</remarks>
        public CSPlateParam()
          : base(Plate_Name, Plate_Nick, Plate_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// The Exposure of this component determines the visibility of this component within the Grasshopper UI. In
        /// 99% of cases you want to make your component visible, although there are some cases where you might want to
        /// hide a certain component from the user while they use the editor.
        ///
        /// Options include: Primary, Secondary, Quarternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("70728885-8777-4e07-80e5-f3c0e6276360");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PlateParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // The mesh pass is left to the base preview helper, which is expected to walk every
            // item in the volatile data and draw each one that can be previewed. Nothing is drawn
            // here when the parameter holds no data.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wires are drawn in a separate pass from meshes, so edges and outlines still show
            // when shaded meshes are turned off in the viewport.
            Preview_DrawWires(args);
        }
    }
}
