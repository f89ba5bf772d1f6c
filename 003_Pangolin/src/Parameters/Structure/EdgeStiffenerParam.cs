using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Pangolin.Resources.Strings.Struct;
using Pangolin.DataTypes.Structure;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters.Structure
{
    /// <summary>
    /// Represents a parameter for edge stiffeners in structural plates.
    /// </summary>
    /// <remarks>The <see cref="EdgeStiffenerParam"/> class carries edge stiffeners used in structural
    /// plates between components. This parameter class is designed to be used within the Norrorex software
    /// environment and Grasshopper workflows.</remarks>
    public class EdgeStiffenerParam : GH_Param<EdgeStiffenerType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeStiffenerParam"/> class, representing a
        /// parameter for edge stiffeners in structural plates.
        /// </summary>
        public EdgeStiffenerParam() : base(EdgeStiffener.EdgeStiffenerName, EdgeStiffener.EdgeStiffenerNick, EdgeStiffener.EdgeStiffenerDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3396807f-08ff-4f65-b644-f978150635ac");

        /// <summary>
        /// The icon is loaded from embedded resources. Edge stiffeners have no viewport preview of
        /// their own here.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.EdgeStiffenerParameter;

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
