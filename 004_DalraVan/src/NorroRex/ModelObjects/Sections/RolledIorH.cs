using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The data of a hot rolled IH section (IH or H)
    /// </summary>
    [Macro(SectionMacroCode.eRolledIorH_1, "IH", "HotRolled-IorH", "Hot rolled I or H section")]
    public sealed class RolledIorH : SectionMacro
    {
        /// <summary>
        /// Stores each argument through its setter into a new five-element array. Note that web
        /// thickness comes before flange thickness here, which is the reverse of RolledT.
        /// </summary>
        public RolledIorH(float H=200, float B=100, float Tw=6, float Tf = 10, float R = 15)
            :
            base(SectionMacroCode.eRolledIorH_1, new float[5], 0)
        {
            Height = H;
            FlangeWidth = B;
            WebThickness = Tw;
            FlangeThickness = Tf;
            Radius = R;
        }

        /// <summary>
        /// Same figures as the optional defaults: 200, 100, 6, 10, 15.
        /// </summary>
        public RolledIorH() : this(200, 100, 6, 10, 15) { }

        internal RolledIorH(SectionMacroProxy proxy)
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

        [MacroParam("B", nameof(FlangeWidth), "Flange width", "mm", 100)]
        public float FlangeWidth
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

        /// <summary>
        /// Index 2 is web thickness in this section, while in RolledT index 2 holds flange
        /// thickness.
        /// </summary>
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

        [MacroParam("Tf", nameof(FlangeThickness), "Flange thickness", "mm", 10)]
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

        [MacroParam("R", nameof(Radius), "Rolling Radius", "mm", 15)]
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
