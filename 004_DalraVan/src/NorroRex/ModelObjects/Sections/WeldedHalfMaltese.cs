/*
 * Describes a welded half maltese cross section as a section macro with eight millimetre
 * dimensions stored in the base's Data array at indices 0 to 7. Slots 0 to 3 hold the vertical web
 * and horizontal flanges, and slots 4 to 7 hold the horizontal web and vertical flanges. Each
 * dimension has a MacroParam-tagged float property, so MacroDesc can find the parameters by
 * reflection and create a default instance through the parameterless constructor.
 */
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eW_HalfMaltese_111, "WHMC", "Welded-HalfMalteseCross", "Welded half maltese cross section", false)]
    public sealed class WeldedHalfMaltese : SectionMacro
    {
        /// <summary>
        /// Hands the base an eight-float array, then writes each argument through its property.
        /// Parameter H2 feeds Width (slot 4), matching that property's short name H2, and H1 feeds
        /// Height.
        /// </summary>
        public WeldedHalfMaltese(float H1 = 400.0F, float Tw1 = 10.0F, float B1 = 200.0F, float Tf1 = 20.0F, float H2 = 150.0F, float Tw2 = 8.0F, float B2 = 150.0F, float Tf2 = 16.0F) : base(SectionMacroCode.eW_HalfMaltese_111, new float[8], 0)
        {
            Height = H1;
            ThicknessW1 = Tw1;
            Width1 = B1;
            ThicknessF1 = Tf1;
            Width = H2;
            ThicknessW2 = Tw2;
            Width2 = B2;
            ThicknessF2 = Tf2;
        }

        /// <summary>
        /// These defaults differ from WeldedMaltese's in H2 (150 here, 300 there); the other values
        /// are the same.
        /// </summary>
        public WeldedHalfMaltese() : this(400.0F, 10.0F, 200.0F, 20.0F, 150.0F, 8.0F, 150.0F, 16.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; the section's content depends on what the base does with the
        /// proxy.
        /// </summary>
        internal WeldedHalfMaltese(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("H1", "Height", "Total height", "mm", 400.0F, 1789)]
        public float Height
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("Tw1", "ThicknessW1", "Thickness of the vertical web", "mm", 10.0F, 1799)]
        public float ThicknessW1
        {
            get => Data[1];
            set => Data[1] = value;
        }

        [MacroParam("B1", "Width1", "Width of the horizontal flanges", "mm", 200.0F, 1809)]
        public float Width1
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tf1", "ThicknessF1", "Thickness of the horizontal flanges", "mm", 20.0F, 1819)]
        public float ThicknessF1
        {
            get => Data[3];
            set => Data[3] = value;
        }

        /// <summary>
        /// The short name is H2 but the property is Width: per its description, the section's total
        /// width is the height of the sideways I.
        /// </summary>
        [MacroParam("H2", "Width", "Total width of the section, the height of the sideways I", "mm", 150.0F, 1829)]
        public float Width
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("Tw2", "ThicknessW2", "Thickness of the horizontal web", "mm", 8.0F, 1839)]
        public float ThicknessW2
        {
            get => Data[5];
            set => Data[5] = value;
        }

        [MacroParam("B2", "Width2", "Width of the vertical flanges", "mm", 150.0F, 1849)]
        public float Width2
        {
            get => Data[6];
            set => Data[6] = value;
        }

        [MacroParam("Tf2", "ThicknessF2", "Thickness of the vertical flanges", "mm", 16.0F, 1859)]
        public float ThicknessF2
        {
            get => Data[7];
            set => Data[7] = value;
        }
    }
    #endregion *** Macro code ***

}
