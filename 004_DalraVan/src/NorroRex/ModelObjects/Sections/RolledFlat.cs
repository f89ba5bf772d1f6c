/*
 * Holds a rolled flat plate as two floats over the base Data array: Height at index 0 and
 * Thickness at index 1. The stiffener count is 0.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The section holds the data of a hot rolled flat steel plate (FL)
    /// </summary>
    [Macro(SectionMacroCode.eFlateShape_10, "FL", "Flat", "Rolled flat steel plate")]
    public sealed class RolledFlat : SectionMacro
    {
        /// <summary>
        /// The defaults of 300 and 25 match the MacroParam defaults and the parameterless
        /// constructor. The proxy constructor sets neither value and leaves them to the base.
        /// </summary>
        public RolledFlat(float H=300, float T = 25)
            :
            base(SectionMacroCode.eFlateShape_10, new float[2], 0)
        {
            Height = H;
            Thickness = T;
        }

        public RolledFlat() : this(300, 25) { }

        internal RolledFlat(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 300)]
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

        [MacroParam("T", nameof(Thickness), "Thickness", "mm", 25)]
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
