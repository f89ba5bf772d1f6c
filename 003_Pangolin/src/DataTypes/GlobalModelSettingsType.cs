/*
 * Grasshopper goo for the global settings object; it adds no casts beyond those BaseCSType
 * provides.
 */
using NorroRex;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using DalraVan.ModelObjects.General;
using DalraVan;
using Pangolin.DataTypes.Calculation.Analysis;

namespace Pangolin.DataTypes
{
    public class GlobalModelSettingsType : BaseCSType<GlobalSettingsObject>
    {
        public override string TypeName => Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Nick;

        public override string TypeDescription => Resources.Strings.General.GlobalModelSettings.GlobalModelSettings_Description;

        public GlobalModelSettingsType()
        {
            Value = null;
        }
        public GlobalModelSettingsType(GlobalSettingsObject cSBeam)
        {
            Value = cSBeam;
        }
        /// <summary>
        /// The copy shares the same settings instance rather than cloning it.
        /// </summary>
        public GlobalModelSettingsType(GlobalModelSettingsType source)
        {
            Value = source.Value;
        }
        public override IGH_Goo Duplicate()
        {
            return new GlobalModelSettingsType(this);
        }
        /// <summary>
        /// Returning false sends any unmatched cast on to the CSModelObjectType fallback, which
        /// matches the exact runtime type.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
    }
}
