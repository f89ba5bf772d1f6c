/*
 * Holds a hot rolled round bar as a single float, Diameter, at index 0 of the base Data array,
 * with no stiffener slots.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The data of a hot rolled round bar (RoundBar): Øn
    /// </summary>
    [Macro(SectionMacroCode.eRoundBar_114, "RoundBar", "HotRolled-RoundBar", "Hot rolled round bar section")]
    public sealed class RolledRoundBar : SectionMacro
    {
        /// <summary>
        /// The default of 20 matches the MacroParam default and the parameterless constructor. The
        /// proxy constructor leaves the value to the base.
        /// </summary>
        public RolledRoundBar(float D = 20)
            :
            base(SectionMacroCode.eRoundBar_114, new float[1], 0)
        {
            Diameter = D;
        }

        public RolledRoundBar() : this(20) { }

        internal RolledRoundBar(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("D", nameof(Diameter), "Diameter", "mm", 20)]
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
    }
}
