/*
 * Wraps ResultSettings as Grasshopper goo by deriving from GH_Goo directly. The parameterless form
 * holds a fresh ResultSettings, and IsValid is always true.
 */
using static Pangolin.Resources.Strings.Calculation.ResultSettings;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.Calculation.Analysis;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Pangolin.DataTypes.Calculation.Analysis
{
	public class ResultSettingsType : GH_Goo<ResultSettings>
	{
		public ResultSettingsType() { Value = new ResultSettings(); }
		public ResultSettingsType(ResultSettings value) { Value = value; }
		/// <summary>
		/// The copy shares the source's ResultSettings instance, so Duplicate gives a new wrapper
		/// around the same object rather than a deep copy.
		/// </summary>
		public ResultSettingsType(ResultSettingsType source) { Value = source.Value; }

		public override IGH_Goo Duplicate()
			=> new ResultSettingsType(this);

		public override bool CastTo<Q>(ref Q target)
		{
			// Only an exact ResultSettings request is answered here; other targets fall back to
			// GH_Goo's own casts.
			if (typeof(Q) == typeof(ResultSettings))
			{
				target = (Q)(object)Value;
				return true;
			}

			return base.CastTo(ref target);
		}

		public override string ToString()
			=> Value.ToString();

        public override string TypeName { get { return AnalysisResultSettings_Nick; } }
        public override string TypeDescription { get { return AnalysisResultSettings_Description; } }

        public override bool IsValid { get { return true; } }
    }							 
}
