/*
 * Grasshopper parameter that carries result settings values one item at a time, listed under the
 * Pangolin parameters subcategory.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes.Calculation.Analysis;
using System;
using System.Drawing;

namespace Pangolin.Parameters.Calculation.Analysis
{
    public class ResultSettingsParam : GH_Param<ResultSettingsType>
    {
        public ResultSettingsParam() : base(Resources.Strings.Calculation.ResultSettings.AnalysisResultSettings_Name, Resources.Strings.Calculation.ResultSettings.AnalysisResultSettings_Nick, Resources.Strings.Calculation.ResultSettings.AnalysisResultSettings_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item) { }

        /// <summary>
        /// Grasshopper identifies the parameter in saved definitions by this fixed GUID, so
        /// changing it would stop existing files from resolving it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d66cef6c-59f8-48bd-b7ad-de6413944b53");

        protected override Bitmap Icon => Properties.Resources.AnalysisResultsSettingsParameter;

        /// <summary>
        /// Senary places the parameter in the sixth exposure group of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
