/*
 * Holds a hot rolled square hollow section as three floats over the base Data array: Height 0,
 * Thickness 1, Radius 2. It has no separate width, unlike RolledRHS, and no stiffener slots.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// A hot rolled square hollow section (SHS)
    /// </summary>
    [Macro(SectionMacroCode.eHotSHS_11, "SHS", "HotRolledSHS", "Hot rolled square hollow section")]
    public sealed class RolledSHS : SectionMacro
    {
        /// <summary>
        /// Writes each argument through its setter into a new three-element array. The defaults are
        /// 100, 8 and 20.
        /// </summary>
        public RolledSHS(float H = 100, float T = 8, float R = 20)
            :
            base(SectionMacroCode.eHotSHS_11, new float[3], 0)
        {
            Height = H;
            Thickness = T;
            Radius = R;
        }

        public RolledSHS() : this(100, 8, 20) { }
        /// <summary>
        /// Sets nothing; all three values are whatever the base holds after it is built from the
        /// proxy.
        /// </summary>
        internal RolledSHS(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 100)]
        public float Height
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

        [MacroParam("T", nameof(Thickness), "Thickness", "mm", 8)]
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

        [MacroParam("R", nameof(Radius), "Radius", "mm", 20)]
        public float Radius
        {
            get
            {
                return Data[2];
            }
            set
            {
                Data[2] = value;
            }
        }
    }
}
