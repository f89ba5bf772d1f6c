using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using Pangolin.Resources.Strings.Struct;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Sections;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for tapered beams.
    /// </summary>
    /// <remarks>This class extends the functionality of <see cref="GH_Param{T}"/> and is
    /// designed for use in tapered beam modeling workflows.</remarks>
    public class TaperedMemberParam : GH_Param<TaperedMemberType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaperedMemberParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="TaperedMemberParam"/> represents a parameter used to model a member
        /// that has a linear tapered geometry, so the height linearly tapered across the length of the member.</remarks>
        public TaperedMemberParam() : base(TaperedMember.TaperingName, TaperedMember.TaperingNick, TaperedMember.TaperingDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e353c8b4-59f4-4eff-a81b-ab8c54cf1a46");

        /// <summary>
        /// The icon is loaded from embedded resources. This parameter has no viewport preview,
        /// because it does not implement IGH_PreviewObject.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.TaperedBeamParameter;

        /// <summary>
        /// The Exposure property determines the visibility of this component within the Grasshopper UI. In most cases you
        /// will want to make your component visible, although there are some cases where you might want to hide a certain
        /// component from the user while they use the editor.
        /// 
        /// Options include: Primary, Secondary, Tertiary, Quaternary, Quinary, Senary, Septenary and Hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
    }
}
