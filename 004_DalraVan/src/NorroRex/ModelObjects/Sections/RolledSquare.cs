/*
 * Holds a rolled square bar as a single float, Height, at index 0 of the base Data array, with no
 * stiffener slots.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The data of a hot rolled square steel plate (SQ): ■n
    /// </summary>
    [Macro(SectionMacroCode.eSquareSteel_22, "SQ", "Square", "Rolled square steel plate")]
    public sealed class RolledSquare : SectionMacro
    {
        /// <summary>
        /// The default of 30 matches the MacroParam default and the parameterless constructor. The
        /// proxy constructor assigns nothing.
        /// </summary>
        public RolledSquare(float H = 30)
            :
            base(SectionMacroCode.eSquareSteel_22, new float[1], 0)
        {
            Height = H;
        }

        public RolledSquare() : this(30) { }

        internal RolledSquare(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 30)]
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
    }
}
