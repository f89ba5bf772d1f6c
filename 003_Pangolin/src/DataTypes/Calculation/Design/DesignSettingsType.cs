/*
 * Wraps DesignSettings for Grasshopper through BaseCSType. The parameterless form holds a new
 * DesignSettings, and the text shown comes from the wrapped value.
 */
using static Pangolin.Resources.Strings.Calculation.DesignSettings;
using DalraVan.ModelObjects.Calculation.Design;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Pangolin.DataTypes.Calculation.Design
{
	public class DesignSettingsType : BaseCSType<DesignSettings>
	{
		public DesignSettingsType() { Value = new DesignSettings();}
		public DesignSettingsType(DesignSettings value) { Value = value; }
		/// <summary>
		/// Copies share the same DesignSettings instance, so Duplicate does not clone the settings.
		/// </summary>
		public DesignSettingsType(DesignSettingsType source) {  Value = source.Value; } 

		public override IGH_Goo Duplicate()
			=> new DesignSettingsType(this);

		public override string ToString()
			=> Value.ToString();

		public override string TypeName { get { return DesignSettings_Nick; } }
		public override string TypeDescription { get { return DesignSettings_Description; } }
	}
}
