using Grasshopper.Kernel;
using Pangolin.DataTypes.Calculation.Design;
using Rhino.Geometry;
using System;
using System.Drawing;
using static Pangolin.Resources.Strings.Calculation.DesignSettings;

namespace Pangolin.Parameters.Calculation.Design
{
    /// <summary>
    /// Represents the settings required to define the parameters for the design of a model in Norrorex.
    /// These settings are used to configure the design process and control the behavior of design tools.
    /// </summary>
    public class DesignSettingsParam : GH_Param<DesignSettingsType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignSettingsParam"/> class.
        /// </summary>
        public DesignSettingsParam() : base(DesignSettings_Name, DesignSettings_Nick, DesignSettings_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("df9d50f3-3174-411f-8dc5-21a25a6d2543");
        /// <summary>
        /// The icon is loaded from embedded resources each time Grasshopper asks for it.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DesignSettingsParameter;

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
