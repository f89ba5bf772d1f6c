using Grasshopper.Kernel;
using Pangolin.Parameters;
using Pangolin.Properties;
using DalraVan.ModelObjects.Structural;
using System;
using static Pangolin.Resources.Strings.Struct.Support;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see cref="BaseCSParam{SupportType, Support}"/> and serves
    /// as a foundational parameter for Norrorex-related operations. It carries structural supports
    /// between components in a Grasshopper environment.</remarks>
    public class CSSupportParam : BaseCSParam<DataTypes.SupportType, Support>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSSupportParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="CSSupportParam"/> class is used to pass structural supports
        /// between components when configuring structural models in Norrorex
        /// software.</remarks>
        public CSSupportParam()
          : base(SupportName, SupportNick, SupportDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3581b02c-ea86-4064-9270-c9723db5d823");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SupportParameter;
    }
}
