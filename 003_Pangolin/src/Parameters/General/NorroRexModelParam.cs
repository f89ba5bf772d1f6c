using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Resources.Strings.General;
using Rhino.Geometry;
using DalraVan.ModelObjects.General;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Pangolin.Resources.Strings.General.NorrorexModel;

namespace Pangolin.Parameters.General
{
    /// <summary>
    /// Represents a parameter that encapsulates a Norrorex Model type within the Norrorex framework. 
    /// This class is used as an input/output parameter in various operations.
    /// </summary>
    /// <remarks>
    /// The <see cref="NorroRexModelParam"/> class is a subclass of <see cref="GH_PersistentParam{NorroRexModelType}"/>
    /// and implements <see cref="IGH_PreviewObject"/> to allow for 3D visualization in the Norrorex framework.
    /// </remarks>
    public class NorroRexModelParam : GH_PersistentParam<NorroRexModelType>, IGH_PreviewObject
    {
        /// <summary>
        /// These names are exposed as static members so other code can read them without creating a
        /// parameter instance.
        /// </summary>
        public static string ParamName => NorrorexModel.ModelName;
        public static string ParamNick => NorrorexModel.ModelNick;
        public static string ParamDescription => NorrorexModel.ModelDescription;

        /// <summary>
        /// The icon is loaded from embedded resources each time Grasshopper requests it.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.NorrorexModelParameter;
        /// <summary>
        /// Senary places the model parameter in the sixth toolbar group.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
        /// <summary>
        /// No access mode is passed to the base constructor, so the persistent-parameter default is
        /// used.
        /// </summary>
        public NorroRexModelParam()
          : base(ParamName, ParamNick, ParamDescription, "Pangolin", "00 | Parameters")
        {
        }       

        /// <summary>
        /// The GUID identifies this parameter in saved files. Changing it would break every
        /// definition that already contains this parameter.
        /// </summary>
        public override Guid ComponentGuid => new Guid("71d83f49-3e89-4477-9c43-c8bfb7635d59");
        
        /// <summary>
        /// Returning cancel blocks setting multiple models from the context menu, so a model can
        /// only arrive through a wire.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<NorroRexModelType> values)
        {
            // Cancel leaves the existing persistent data as it is.
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Returning cancel blocks setting a single model from the context menu as well, so a model
        /// still only comes in through a wire.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref NorroRexModelType value)
        {
            // Cancel leaves the existing persistent data as it is.
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// The viewport meshes are used to visualize the parameter's data in the 3D viewport of Grasshopper. This is accomplished by
        /// calling base.Preview_DrawMeshes and passing in the necessary arguments.
        /// </summary>
        /// <param name="args"></param>
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) => base.Preview_DrawMeshes(args);

        /// <summary>
        /// The viewport wires are used to visualize lines in the 3D viewport of Grasshopper. This is accomplished by calling base.Preview_DrawWires
        /// and passing in the necessary arguments.
        /// </summary>
        /// <param name="args"></param>
        public virtual void DrawViewportWires(IGH_PreviewArgs args) => base.Preview_DrawWires(args);

        /// <summary>
        /// Indicates whether the object is hidden from view.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Indicates whether the component supports real-time preview of operations.
        /// </summary>
        public bool IsPreviewCapable => true;

        /// <summary>
        /// Gets the clipping box for the current preview object.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
    }
}
