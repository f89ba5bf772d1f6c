using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Pangolin.Resources.Strings.Struct;
using Pangolin.DataTypes.Structure;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters.Structure
{
    /// <summary>
    /// Represents a parameter for intermediate stiffeners within structural plates.
    /// </summary>
    /// <remarks>The <see cref="IntermediateStiffenerParam"/> class carries intermediate stiffeners used
    /// in structural plates between components. This parameter class is designed to be used within the Norrorex
    /// software environment and Grasshopper workflows.</remarks>
    public class IntermediateStiffenerParam : GH_Param<IntermediateStiffenerType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntermediateStiffenerParam"/> class, representing
        /// a parameter for intermediate stiffeners within structural plates.
        /// </summary>
        public IntermediateStiffenerParam() : base(IntermediateStiffener.IntermediateStiffenerName, IntermediateStiffener.IntermediateStiffenerNick, IntermediateStiffener.IntermediateStiffenerDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("50d75dce-1118-473d-8688-31599b0aef00");

        /// <summary>
        /// The icon is loaded from embedded resources each time Grasshopper requests it.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IntermedierStiffenerParameter;
        /// <summary>
        /// Tertiary places intermediate stiffeners in the same toolbar group as edge stiffeners.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
