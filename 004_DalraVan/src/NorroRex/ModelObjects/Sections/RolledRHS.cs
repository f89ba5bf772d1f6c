/*
 * Holds a hot rolled rectangular hollow section as four float dimensions over the base Data array:
 * Height 0, Width 1, Thickness 2, Radius 3. There are no stiffener slots. The parameterless
 * constructor repeats the attribute defaults, and the proxy constructor leaves values to the base.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Hot rolled rectangular hollow section (RHS)
    /// </summary>
    [Macro(SectionMacroCode.eHotRHS_4, "RHS", "HotRolledRHS", "Hot rolled rectangular hollow section")]
    public sealed class RolledRHS : SectionMacro
    {
        /// <summary>
        /// Writes the four arguments through their setters into a new four-element array. The
        /// defaults are 100, 80, 8, 20.
        /// </summary>
        public RolledRHS(float H=100, float B = 80, float T = 8, float R = 20)
            :
            base(SectionMacroCode.eHotRHS_4, new float[4], 0)
        {
            Height = H;
            Width = B;
            Thickness = T;
            Radius = R;
        }

        public RolledRHS() : this(100, 80, 8, 20) { }

        internal RolledRHS(SectionMacroProxy proxy)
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

        [MacroParam("B", nameof(Width), "Width", "mm", 80)]
        public float Width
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

        [MacroParam("T", nameof(Thickness), "Thickness", "mm", 8)]
        public float Thickness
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

        /// <summary>
        /// Radius is the last index, 3, because this section has a single wall thickness.
        /// </summary>
        [MacroParam("R", nameof(Radius), "Radius", "mm", 20)]
        public float Radius
        {
            get
            {
                return Data[3];
            }
            set
            {
                Data[3] = value;
            }
        }

    }
}
