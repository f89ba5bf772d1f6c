using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// The data of a hot rolled T section (T)
    /// </summary>
    [Macro(SectionMacroCode.eT_16, "T", "HotRolled-T", "Hot rolled T section")]
    public sealed class RolledT : SectionMacro
    {
        /// <summary>
        /// The argument order Tf then Tw follows the index order. With the defaults, 10 goes to
        /// Data[2] and 6 to Data[3].
        /// </summary>
        public RolledT(float H = 200, float B = 100, float Tf = 10, float Tw = 6, float R = 12)
            :
            base(SectionMacroCode.eT_16, new float[5], 0)
        {
            Height = H;
            Width = B;
            FlangeThickness = Tf;
            WebThickness = Tw;
            Radius = R;
        }
        public RolledT() : this(200, 100, 10, 6, 12) { }

        internal RolledT(SectionMacroProxy proxy)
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

        [MacroParam("B", nameof(Width), "Width", "mm", 100)]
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

        [MacroParam("Tf", nameof(FlangeThickness), "Flange Thickness", "mm", 10)]
        public float FlangeThickness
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

        [MacroParam("Tw", nameof(WebThickness), "Web thickness", "mm", 6)]
        public float WebThickness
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

        [MacroParam("R", nameof(Radius), "Radius", "mm", 12)]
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
