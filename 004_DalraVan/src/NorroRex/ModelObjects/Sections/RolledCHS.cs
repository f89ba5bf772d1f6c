/*
 * Holds a hot rolled circular hollow section as two floats over the base Data array: Diameter at
 * index 0 and Thickness at index 1. There are no stiffener slots.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Hot rolled circular hollow section (CHS)
    /// </summary>
    [Macro(SectionMacroCode.eHotCHS_8, "CHS", "HotRolledCHS", "Hot rolled circular hollow section")]
    public sealed class RolledCHS : SectionMacro
    {
        /// <summary>
        /// The defaults of 300 and 18 match the MacroParam defaults and the parameterless
        /// constructor. The proxy constructor assigns neither value.
        /// </summary>
        public RolledCHS(float D = 300, float T = 18)
            :
            base(SectionMacroCode.eHotCHS_8, new float[2], 0)
        {
            Diameter = D;
            Thickness = T;
        }

        public RolledCHS() : this(300, 18) { }

        internal RolledCHS(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("D", nameof(Diameter), "Outer Diameter", "mm", 300)]
        public float Diameter
        {
            get
            {
                return Data[0];
            }
            set
            {
                Data[0] = value;
            }
        }

        [MacroParam("T", nameof(Thickness), "Thickness", "mm", 18)]
        public float Thickness
        {
            get
            {
                return Data[1];
            }
            set
            {
                Data[1] = value;
            }
        }
    }
}
