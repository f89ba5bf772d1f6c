using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Pangolin.DataTypes;
using static Pangolin.Resources.Strings.Param.StructuralObjectParam;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see cref="BaseCSPreviewableParam{CSStructuralObjectType,
    /// IStructuralObject}"/> and serves as a foundational parameter for Norrorex-related operations. It includes
    /// properties and methods specific to rendering and managing Norrorex objects in a Grasshopper environment.</remarks>
    public class CSStructuralObjectParam : BaseCSPreviewableParam<CSStructuralObjectType, IStructuralObject>
    {
        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. Options
        /// include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary, and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// Gets the GUID associated with this object.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a7e5e0c7-2db8-45a0-9c57-c965b346208c");

        /// <summary>
        /// Gets the icon associated with the structural object parameter.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.StructuralObjectParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Structural objects arrive here as the interface type, so the preview relies on each
            // wrapped item knowing how to draw itself, whatever its concrete kind.
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wires are drawn in their own pass, so outlines still show even when shaded previews
            // are switched off in the viewport.
            Preview_DrawWires(args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSStructuralObjectParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="CSStructuralObjectParam"/> class is a specialized parameter used for managing
        /// Norrorex  objects in the Grasshopper environment. It extends <see
        /// cref="BaseCSPreviewableParam{CSStructuralObjectType,  IStructuralObject}"/> and provides
        /// additional functionality specific to structural objects.  This constructor sets up the parameter with
        /// predefined metadata, including its name, nickname, description,  category, and subcategory, as well as
        /// configuring it for item access.</remarks>
        public CSStructuralObjectParam()
          : base(StructuralObjectName, StructuralObjectNick, StructuralObjectDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }
    }
}
