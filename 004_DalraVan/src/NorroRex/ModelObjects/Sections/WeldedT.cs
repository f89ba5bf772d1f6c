/*
 * Describes a welded T section as a section macro with four millimetre dimensions stored in the
 * base's Data array at indices 0 to 3. Each dimension has a MacroParam-tagged float property, so
 * MacroDesc can find the parameters by reflection. The parameterless constructor gives it a
 * default instance.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWeldedT_115, "WT", "Welded-T", "Welded T section", false)]
    public sealed class WeldedT : SectionMacro
    {
        /// <summary>
        /// Hands the base a four-float array, then writes each argument through its property; the
        /// defaults equal the attributes' defaults.
        /// </summary>
        public WeldedT(float B = 100.0F, float Tf = 10.0F, float H = 200.0F, float Tw = 6.0F) : base(SectionMacroCode.eWeldedT_115, new float[4], 0)
        {
            Width = B;
            FlangeThickness = Tf;
            Height = H;
            WebThickness = Tw;
        }

        /// <summary>
        /// This is needed because reflection's lookup for a parameterless constructor does not
        /// match the optional-parameter overload.
        /// </summary>
        public WeldedT() : this(100.0F, 10.0F, 200.0F, 6.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; the content depends on the base's handling of the proxy.
        /// </summary>
        internal WeldedT(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("B", "Width", "Flange width", "mm", 100.0F, 2361)]
        public float Width
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("Tf", "FlangeThickness", "Flange thickness", "mm", 10.0F, 2371)]
        public float FlangeThickness
        {
            get => Data[1];
            set => Data[1] = value;
        }

        [MacroParam("H", "Height", "Total Height", "mm", 200.0F, 2381)]
        public float Height
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tw", "WebThickness", "Web thickness", "mm", 6.0F, 2391)]
        public float WebThickness
        {
            get => Data[3];
            set => Data[3] = value;
        }
    }
    #endregion *** Macro code ***

}
