/*
 * Holds a hot rolled parallel-flange U section as five float dimensions over the base Data array,
 * with no stiffener slots. The index layout is Height 0, Width 1, WebThickness 2, FlangeThickness
 * 3 and Radius 4, the same as RolledIorH. The parameterless constructor repeats the attribute
 * defaults, and the proxy constructor sets nothing itself.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The data of a hot rolled U section (U or []) 
    /// </summary>
    [Macro(SectionMacroCode.eRolledParallelU_7, "U", "HotRolled-U", "Hot rolled paralell flanged U section")]
    public sealed class RolledParallelU : SectionMacro
    {
        /// <summary>
        /// Each argument goes through its setter, for example with the defaults Tf 11 ends up in
        /// Data[3] and R 13 in Data[4].
        /// </summary>
        public RolledParallelU(float H = 200, float B = 80, float Tw = 6, float Tf = 11, float R = 13)
            :
            base(SectionMacroCode.eRolledParallelU_7, new float[5], 0)
        {
            Height = H;
            Width = B;
            WebThickness = Tw;
            FlangeThickness = Tf;
            Radius = R;
        }

        /// <summary>
        /// Same figures as the optional defaults and the MacroParam defaults.
        /// </summary>
        public RolledParallelU() : this(200, 80, 6, 11, 13) { }

        internal RolledParallelU(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 200)]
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

        [MacroParam("Tw", nameof(WebThickness), "Web thickness", "mm", 6)]
        public float WebThickness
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

        [MacroParam("Tf", nameof(FlangeThickness), "Flange thickness", "mm", 11)]
        public float FlangeThickness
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

        [MacroParam("R", nameof(Radius), "Rolling Radius", "mm", 13)]
        public float Radius
        {
            get
            {
                return Data[4];
            }
            set
            {
                Data[4] = value;
            }
        }
    }
}
