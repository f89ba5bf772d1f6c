/*
 * Describes a welded box cross-section as a section macro with seven millimetre dimensions stored
 * in the base's Data array at indices 0 to 6. Each dimension is exposed as a float property tagged
 * with a MacroParam attribute, so MacroDesc can find the parameters by reflection. The
 * parameterless constructor lets MacroDesc create a default instance.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWeldedBox_102, "WB", "Welded-Box", "Welded Box section", false)]
    public sealed class WeldedBox : SectionMacro
    {
        /// <summary>
        /// Hands the base a seven-float array, matching the seven Data slots used below, then
        /// writes each argument through its property. The defaults repeat those in the MacroParam
        /// attributes, e.g. H = 700.
        /// </summary>
        public WeldedBox(float H = 700.0F, float B = 1100.0F, float Bw = 800.0F, float Tf1 = 25.0F, float Tf2 = 30.0F, float Tw1 = 15.0F, float Tw2 = 15.0F) : base(SectionMacroCode.eWeldedBox_102, new float[7], 0)
        {
            Height = H;
            FlangeWidth = B;
            WebSpacing = Bw;
            ThicknessF1 = Tf1;
            ThicknessF2 = Tf2;
            ThicknessW1 = Tw1;
            ThicknessW2 = Tw2;
        }

        /// <summary>
        /// This overload is needed because reflection's lookup for a constructor without parameters
        /// does not match the optional-parameter constructor above.
        /// </summary>
        public WeldedBox() : this(700.0F, 1100.0F, 800.0F, 25.0F, 30.0F, 15.0F, 15.0F)
        {
        }

        /// <summary>
        /// No values are set here; what the section holds depends on what the base does with the
        /// proxy.
        /// </summary>
        internal WeldedBox(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("H", "Height", "Height", "mm", 700.0F, 1611)]
        public float Height
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("B", "FlangeWidth", "Width of the flanges", "mm", 1100.0F, 1621)]
        public float FlangeWidth
        {
            get => Data[1];
            set => Data[1] = value;
        }

        /// <summary>
        /// Bw is the gap between the webs, whereas B is the full flange width.
        /// </summary>
        [MacroParam("Bw", "WebSpacing", "The free space between the webs", "mm", 800.0F, 1631)]
        public float WebSpacing
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tf1", "ThicknessF1", "Thickness of the upper flange", "mm", 25.0F, 1641)]
        public float ThicknessF1
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("Tf2", "ThicknessF2", "Thickness of the lower flange", "mm", 30.0F, 1651)]
        public float ThicknessF2
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("Tw1", "ThicknessW1", "Thickness of the left web", "mm", 15.0F, 1661)]
        public float ThicknessW1
        {
            get => Data[5];
            set => Data[5] = value;
        }

        [MacroParam("Tw2", "ThicknessW2", "Thickness of the right web", "mm", 15.0F, 1671)]
        public float ThicknessW2
        {
            get => Data[6];
            set => Data[6] = value;
        }
    }
    #endregion *** Macro code ***

}
