using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using static Pangolin.Resources.Strings.Struct.StructuralGroup;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for Norrorex objects within the system.
    /// </summary>
    /// <remarks>This class extends <see
    /// cref="BaseCSParam{StructuralGroupType, StructuralGroup}"/> and serves as a
    /// foundational parameter for Norrorex-related operations. It includes properties and methods specific
    /// to managing Norrorex objects in a Grasshopper environment.</remarks>
    public class StructuralGroupParam : BaseCSParam<StructuralGroupType,StructuralGroup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StructuralGroupParam"/> class, representing a parameter for
        /// Norrorex objects within the system.
        /// </summary>
        /// <remarks>The <see cref="StructuralGroupParam"/> class is a specialized parameter used for managing
        /// Norrorex objects. It extends <see cref="BaseCSParam{StructuralGroupType, StructuralGroup}"/>
        /// and provides additional functionality tailored for Norrorex-related operations.</remarks>
        public StructuralGroupParam() : base(StructuralGroupName, StructuralGroupNick, StructuralGroupDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3479971a-e7ba-4bc8-9582-9e0d00ce490a");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.StructuralGroupParameter;
    }
}
