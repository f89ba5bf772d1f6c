/*
 * Describes a welded asymmetric U section as a section macro with six millimetre dimensions stored
 * in the base's Data array at indices 0 to 5. Each dimension has a float property tagged with a
 * MacroParam attribute, so MacroDesc can find the parameters by reflection. The parameterless
 * constructor gives MacroDesc a default instance to inspect.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWeldedC_119, "WU", "Welded-U", "Welded asymmetric U section", false)]
    public sealed class WeldedC : SectionMacro
    {
        /// <summary>
        /// Hands the base a six-float array, one slot per property below, then writes each argument
        /// through its property. The defaults equal the MacroParam defaults.
        /// </summary>
        public WeldedC(float H = 200.0F, float Tw = 6.0F, float B1 = 60.0F, float T1 = 10.0F, float B2 = 100.0F, float T2 = 12.0F) : base(SectionMacroCode.eWeldedC_119, new float[6], 0)
        {
            Height = H;
            WebThickness = Tw;
            UpperWidth = B1;
            UpperThickness = T1;
            LowerWidth = B2;
            LowerThickness = T2;
        }

        /// <summary>
        /// Reflection's lookup for a constructor with no parameters skips the optional-parameter
        /// overload, so this explicit one is what MacroDesc invokes.
        /// </summary>
        public WeldedC() : this(200.0F, 6.0F, 60.0F, 10.0F, 100.0F, 12.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; the content comes from what the base does with the proxy.
        /// </summary>
        internal WeldedC(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("H", "Height", "Height", "mm", 200.0F, 1704)]
        public float Height
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("Tw", "WebThickness", "Web thickness.", "mm", 6.0F, 1714)]
        public float WebThickness
        {
            get => Data[1];
            set => Data[1] = value;
        }

        /// <summary>
        /// Per the attribute descriptions, both flange widths exclude the web thickness Tw.
        /// </summary>
        [MacroParam("B1", "UpperWidth", "Upper flange width, not including the web thickness.", "mm", 60.0F, 1724)]
        public float UpperWidth
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("T1", "UpperThickness", "Upper flange thickness.", "mm", 10.0F, 1734)]
        public float UpperThickness
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("B2", "LowerWidth", "Lower flange width, not including the web thickness.", "mm", 100.0F, 1744)]
        public float LowerWidth
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("T2", "LowerThickness", "Lower flange thickness.", "mm", 12.0F, 1754)]
        public float LowerThickness
        {
            get => Data[5];
            set => Data[5] = value;
        }
    }
    #endregion *** Macro code ***

}
