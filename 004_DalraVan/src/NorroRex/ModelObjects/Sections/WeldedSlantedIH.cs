using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWeldedIorH_Slant_118, "WSI", "Welded-SlantedI", "Welded I section with slanted flange", false)]
    public sealed class WeldedSlantedIH : SectionMacro
    {
        /// <summary>
        /// Hands the base an eight-float array, then writes each argument through its property. A
        /// goes to Alpha and B12 goes to SlantedPosition; the defaults match the attributes'
        /// defaults.
        /// </summary>
        public WeldedSlantedIH(float B1 = 414.0F, float Tf1 = 30.0F, float H = 397.0F, float Tw = 15.0F, float B2 = 296.0F, float Tf2 = 30.0F, float A = 73.0F, float B12 = 144.0F) : base(SectionMacroCode.eWeldedIorH_Slant_118, new float[8], 0)
        {
            SlantedWidth = B1;
            SlantedThickness = Tf1;
            Height = H;
            WebThickness = Tw;
            LowerWidth = B2;
            LowerThickness = Tf2;
            Alpha = A;
            SlantedPosition = B12;
        }

        /// <summary>
        /// Reflection's lookup for a constructor with no parameters skips the optional-parameter
        /// overload, so MacroDesc relies on this one.
        /// </summary>
        public WeldedSlantedIH() : this(414.0F, 30.0F, 397.0F, 15.0F, 296.0F, 30.0F, 73.0F, 144.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; content comes from what the base does with the proxy.
        /// </summary>
        internal WeldedSlantedIH(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("B1", "SlantedWidth", "Width of the slanted flange", "mm", 414.0F, 2259)]
        public float SlantedWidth
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("Tf1", "SlantedThickness", "Slanted flange thickness.", "mm", 30.0F, 2269)]
        public float SlantedThickness
        {
            get => Data[1];
            set => Data[1] = value;
        }

        /// <summary>
        /// Height is taken at the web centre line, which matters because one flange is slanted.
        /// </summary>
        [MacroParam("H", "Height", "Height, measured at web center line.", "mm", 397.0F, 2279)]
        public float Height
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tw", "WebThickness", "Web thickness.", "mm", 15.0F, 2289)]
        public float WebThickness
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("B2", "LowerWidth", "Lower flange Width.", "mm", 296.0F, 2299)]
        public float LowerWidth
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("Tf2", "LowerThickness", "Lower flange thickness.", "mm", 30.0F, 2309)]
        public float LowerThickness
        {
            get => Data[5];
            set => Data[5] = value;
        }

        /// <summary>
        /// Unlike the other slots this one is in degrees, measured clockwise from the web to the
        /// flange's left end; the default is 73.
        /// </summary>
        [MacroParam("A", "Alpha", "Angle of slanted flange, measured from web to the flange's left end, clockwise.", "deg", 73.0F, 2319)]
        public float Alpha
        {
            get => Data[6];
            set => Data[6] = value;
        }

        /// <summary>
        /// SlantedPosition is measured from the web's right side to the slanted flange's right end.
        /// </summary>
        [MacroParam("B12", "SlantedPosition", "Position of the slanted flange, measured from the web's right side to the flange's right end.", "mm", 144.0F, 2329)]
        public float SlantedPosition
        {
            get => Data[7];
            set => Data[7] = value;
        }
    }
    #endregion *** Macro code ***

}
