using Grasshopper.Kernel;
using Pangolin.DataTypes.General;
using System;
using System.Collections.Generic;
using System.Drawing;
using static Pangolin.Resources.Strings.General.Descript;

namespace Pangolin.Parameters.General
{
    /// <summary>
    /// Represents a parameter for descriptive information attached to models in Norrorex.
    /// </summary>
    /// <remarks>The <see cref="DescriptParam"/> class extends the functionality of  <see
    /// cref="GH_PersistentParam{T}"/> to provide metadata and behavior specific to descriptive  parameters used in
    /// structural modeling within the Norrorex framework. It includes properties  for metadata such as name,
    /// nickname, description, and associated icon, as well as methods  for user interaction during prompts.</remarks>
    public class DescriptParam : GH_PersistentParam<DescriptType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="DescriptParam"/> is used to pass the descriptive information attached
        /// to models in Norrorex.</remarks>
        public DescriptParam()
          : base(DescriptName, DescriptNick, DescriptDesc, "Pangolin", "00 | Parameters")
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("dcab0873-be90-4eab-be73-546418fd1db1");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DescriptParameter;

        /// <summary>
        /// Gets the Exposure level of the component, determining its visibility in the Grasshopper UI.
        /// </summary>
        /// <remarks>The Exposure property controls how visible the component is in the Grasshopper UI, 
        /// with options ranging from <see cref="GH_Exposure.primary"/> (the most visible)  
        /// to <see cref="GH_Exposure.hidden"/> (the least visible).</remarks>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// Returning cancel disables the "set multiple values" prompt, so descriptive data can only
        /// come in through a wire.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<DescriptType> values)
        {
            // Cancel leaves any persistent data unchanged.
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Returning cancel disables the "set one value" prompt for the same reason.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref DescriptType value)
        {
            // Cancel leaves any persistent data unchanged.
            return GH_GetterResult.cancel;
        }
    }
}
