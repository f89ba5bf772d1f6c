/*
 * Describes a welded asymmetric Q section as a section macro with seven millimetre dimensions
 * stored in the base's Data array at indices 0 to 6. Each dimension has a MacroParam-tagged float
 * property, so MacroDesc can find the parameters by reflection. The parameterless constructor lets
 * MacroDesc create a default instance.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWQSection_116, "WQ", "Welded-Q", "Welded asymmetric Q section", false)]
    public sealed class WeldedQ : SectionMacro
    {
        /// <summary>
        /// Hands the base a seven-float array, then writes each argument through its property. Tf1
        /// and Tf2 go to UpperThickness and LowerThickness, and C goes to FlangePosition.
        /// </summary>
        public WeldedQ(float H = 300.0F, float B = 300.0F, float Bw = 180.0F, float Tf1 = 15.0F, float Tf2 = 20.0F, float Tw = 10.0F, float C = 25.0F) : base(SectionMacroCode.eWQSection_116, new float[7], 0)
        {
            BulgeHeight = H;
            LowerWidth = B;
            WebWidth = Bw;
            UpperThickness = Tf1;
            LowerThickness = Tf2;
            WebThickness = Tw;
            FlangePosition = C;
        }

        /// <summary>
        /// This is needed because reflection's lookup for a parameterless constructor does not
        /// match the optional-parameter overload above.
        /// </summary>
        public WeldedQ() : this(300.0F, 300.0F, 180.0F, 15.0F, 20.0F, 10.0F, 25.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; what the section holds depends on the base's handling of the
        /// proxy.
        /// </summary>
        internal WeldedQ(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        /// <summary>
        /// H excludes the lower flange, so with the defaults the overall height is 300 + 20.
        /// </summary>
        [MacroParam("H", "BulgeHeight", "Height, not including the lower flange thickness.", "mm", 300.0F, 2164)]
        public float BulgeHeight
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("B", "LowerWidth", "Width of the lower flange", "mm", 300.0F, 2174)]
        public float LowerWidth
        {
            get => Data[1];
            set => Data[1] = value;
        }

        [MacroParam("Bw", "WebWidth", "Width of the inner free space between the webs.", "mm", 180.0F, 2184)]
        public float WebWidth
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tf1", "UpperThickness", "Upper flange thickness", "mm", 15.0F, 2194)]
        public float UpperThickness
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("Tf2", "LowerThickness", "Lower flange thickness", "mm", 20.0F, 2204)]
        public float LowerThickness
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("Tw", "WebThickness", "Web thickness", "mm", 10.0F, 2214)]
        public float WebThickness
        {
            get => Data[5];
            set => Data[5] = value;
        }

        /// <summary>
        /// The offset is measured from the right web's outer edge to the lower flange's rightmost
        /// point, 25 mm by default.
        /// </summary>
        [MacroParam("C", "FlangePosition", "Distance between right web right edge and the lower flange's rightmost point.", "mm", 25.0F, 2224)]
        public float FlangePosition
        {
            get => Data[6];
            set => Data[6] = value;
        }
    }
    #endregion *** Macro code ***

}
