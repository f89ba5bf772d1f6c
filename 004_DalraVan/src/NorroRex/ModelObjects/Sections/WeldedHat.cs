/*
 * Describes a welded PI section as a section macro with five millimetre dimensions stored in the
 * base's Data array at indices 0 to 4. Each dimension has a MacroParam-tagged float property, so
 * MacroDesc can find the parameters by reflection. The parameterless constructor lets MacroDesc
 * create a default instance.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eW_Hat_112, "WPI", "Welded-PI", "Welded PI section", false)]
    public sealed class WeldedHat : SectionMacro
    {
        /// <summary>
        /// Hands the base a five-float array, one slot per property, then writes each argument
        /// through its property; the defaults match the attributes' defaults.
        /// </summary>
        public WeldedHat(float H = 400.0F, float B = 500.0F, float Bw = 300.0F, float Tf = 30.0F, float Tw = 15.0F) : base(SectionMacroCode.eW_Hat_112, new float[5], 0)
        {
            WebHeight = H;
            FlangeWidth = B;
            WebWidth = Bw;
            FlangeThickness = Tf;
            WebThickness = Tw;
        }

        /// <summary>
        /// This exists because reflection's lookup for a parameterless constructor does not match
        /// the optional-parameter overload.
        /// </summary>
        public WeldedHat() : this(400.0F, 500.0F, 300.0F, 30.0F, 15.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; content depends on the base's handling of the proxy.
        /// </summary>
        internal WeldedHat(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        /// <summary>
        /// H excludes the flange, so the overall height is H plus Tf, e.g. 400 + 30 with the
        /// defaults.
        /// </summary>
        [MacroParam("H", "WebHeight", "Web height, not including the flange.", "mm", 400.0F, 1891)]
        public float WebHeight
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("B", "FlangeWidth", "Flange width", "mm", 500.0F, 1901)]
        public float FlangeWidth
        {
            get => Data[1];
            set => Data[1] = value;
        }

        [MacroParam("Bw", "WebWidth", "Web width, measured as the inner free space between the webs.", "mm", 300.0F, 1911)]
        public float WebWidth
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tf", "FlangeThickness", "Flange thickness", "mm", 30.0F, 1921)]
        public float FlangeThickness
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("Tw", "WebThickness", "Web thickness", "mm", 15.0F, 1931)]
        public float WebThickness
        {
            get => Data[4];
            set => Data[4] = value;
        }
    }
    #endregion *** Macro code ***

}
