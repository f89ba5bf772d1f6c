using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    #region *** Macro code ***
    [Macro(SectionMacroCode.eWeldedIorH_101, "WI", "Welded-I", "Welded I or H cross section", false)]
    public sealed class WeldedIorH : SectionMacro
    {
        /// <summary>
        /// Hands the base a seven-float array, then writes each argument through its property. EqI
        /// defaults to 0, as in its attribute.
        /// </summary>
        public WeldedIorH(float B1 = 200.0F, float Tf1 = 10.0F, float H = 400.0F, float Tw = 6.0F, float B2 = 200.0F, float Tf2 = 10.0F, float EqI = 0.0F) : base(SectionMacroCode.eWeldedIorH_101, new float[7], 0)
        {
            FlangeWidth1 = B1;
            ThicknessF1 = Tf1;
            Height = H;
            ThicknessW = Tw;
            FlangeWidth2 = B2;
            ThicknessF2 = Tf2;
            EquivalentI = EqI;
        }

        /// <summary>
        /// Reflection's lookup for a constructor with no parameters does not match the
        /// optional-parameter overload, so this one is what MacroDesc invokes.
        /// </summary>
        public WeldedIorH() : this(200.0F, 10.0F, 400.0F, 6.0F, 200.0F, 10.0F, 0.0F)
        {
        }

        /// <summary>
        /// Sets no values itself; what the section holds comes from the base's handling of the
        /// proxy.
        /// </summary>
        internal WeldedIorH(SectionMacroProxy proxy) : base(proxy, 0)
        {
        }


        [MacroParam("B1", "FlangeWidth1", "Upper flange width", "mm", 200.0F, 1965)]
        public float FlangeWidth1
        {
            get => Data[0];
            set => Data[0] = value;
        }

        [MacroParam("Tf1", "ThicknessF1", "Upper flange thickness", "mm", 10.0F, 1975)]
        public float ThicknessF1
        {
            get => Data[1];
            set => Data[1] = value;
        }

        [MacroParam("H", "Height", "Total height", "mm", 400.0F, 1985)]
        public float Height
        {
            get => Data[2];
            set => Data[2] = value;
        }

        [MacroParam("Tw", "ThicknessW", "Web thickness", "mm", 6.0F, 1995)]
        public float ThicknessW
        {
            get => Data[3];
            set => Data[3] = value;
        }

        [MacroParam("B2", "FlangeWidth2", "Lower flange width", "mm", 200.0F, 2005)]
        public float FlangeWidth2
        {
            get => Data[4];
            set => Data[4] = value;
        }

        [MacroParam("Tf2", "ThicknessF2", "Lower flange thickness", "mm", 10.0F, 2015)]
        public float ThicknessF2
        {
            get => Data[5];
            set => Data[5] = value;
        }

        /// <summary>
        /// The attribute gives the unit as "boolean", but the value is stored as a float in slot 6,
        /// with 0 as the default.
        /// </summary>
        [MacroParam("EqI", "EquivalentI", "Calculate as an equivalent hot rolled I section", "boolean", 0.0F, 2025)]
        public float EquivalentI
        {
            get => Data[6];
            set => Data[6] = value;
        }
    }
    #endregion *** Macro code ***

}
