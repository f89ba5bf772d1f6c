using Grasshopper.Kernel;
using Pangolin.DataTypes.Result;
using System;
using System.Drawing;
using static Pangolin.Resources.Strings.Result.DisplacementResult;

namespace Pangolin.Parameters.Result
{
    /// <summary>
    /// Represents a parameter for displacement results within the Norrorex framework.
    /// </summary>
    /// <remarks>This class extends <see cref="GH_Param{T}"/> and is specifically designed to handle
    /// displacement results during a model analysis. It includes metadata such as the parameter name,
    /// nickname, description, and an associated icon. The class also defines the exposure level, which determines the
    /// visibility of the component within the Grasshopper UI.</remarks>
    public class DisplacementParam : GH_Param<DisplacementType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisplacementParam"/> class.
        /// </summary>
        /// <remarks>This parameter is used to represent displacement results.</remarks>
        public DisplacementParam()
          : base(Displacement_Name, Displacement_Nick, Displacement_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        { }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b58df8ed-a9ab-4e7e-acde-785c6aeaa8df");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DeformationResultsParameter;

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
