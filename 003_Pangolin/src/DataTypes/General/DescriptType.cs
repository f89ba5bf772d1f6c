/*
 * Wraps a DescriptInfo as Grasshopper goo that is always valid; the parameterless form holds an
 * empty DescriptInfo.
 */
using Grasshopper.Kernel.Types;
using static Pangolin.Resources.Strings.General.Descript;

namespace Pangolin.DataTypes.General
{
    public class DescriptType : GH_Goo<DescriptInfo>
    {
        /// <summary>
        /// Duplicate goes through this constructor, so copies share one DescriptInfo.
        /// </summary>
        public DescriptType(DescriptType descriptType) { Value = descriptType.Value; }
        public DescriptType() { Value = new DescriptInfo(); }
        public DescriptType(DescriptInfo descript) { Value = descript; }

        public override bool IsValid { get { return true; } }
        public override string TypeName { get { return DescriptName; } }
        public override string TypeDescription { get { return DescriptDesc; } }

        public override string ToString()
        {
            // DescriptInfo does not override ToString, so this shows its type name.
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new DescriptType(this);
        }
    }
}
