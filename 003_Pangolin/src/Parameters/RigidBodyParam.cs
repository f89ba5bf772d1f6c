using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using static Pangolin.Resources.Strings.Struct.RigidBody;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a RigidBody parameter for use within the Norrorex/Grasshopper system.
    /// </summary>
    /// <remarks>The <see cref="RigidBodyParam"/> class encapsulates a RigidBody parameter,
    /// including its metadata such as name, nickname, description, and associated icon. It is used within the
    /// Grasshopper framework to pass and display rigid bodies.</remarks>
    public class RigidBodyParam : BaseCSPreviewableParam<RigidBodyType , RigidBody>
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
        public override Guid ComponentGuid => new Guid("268041e6-3d43-4388-b57f-e85b1a3cb798");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.RigidbodyParameter;

        /// <summary>
        /// Draws the preview meshes of the parameter's data in the 3D viewport by calling Preview_DrawMeshes.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        /// <summary>
        /// Draws the preview wires of the parameter's data in the 3D viewport by calling Preview_DrawWires.
        /// </summary>
        /// <param name="args"></param>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RigidBodyParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="RigidBodyParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see cref="BaseCSPreviewableParam{RigidBodyType, RigidBody}"/>
        /// and provides additional functionality tailored for Norrorex-related operations.</remarks>
        public RigidBodyParam()
          : base(RigidBodyName, RigidBodyNick, RigidBodyDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }
    }
}
