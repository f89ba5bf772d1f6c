/*
 * Holds a hot rolled angle as six float dimensions over the base Data array. Each property reads
 * and writes one fixed index, from Height at 0 to EdgeRadius at 5. Unlike the cold-formed
 * sections, it passes a stiffener count of 0 and has no stiffener properties. The parameterless
 * constructor chains to the full one with the attribute defaults, and the proxy constructor leaves
 * all values to the base.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Hot rolled angle section (L)
    /// </summary>
    [Macro(SectionMacroCode.eRolledAngle_3, "L", "HotRolled-L", "Hot rolled angle section")]
    public sealed class RolledAngle : SectionMacro
    {
        /// <summary>
        /// Writes each argument through its setter into a new six-element array, so Tw goes to
        /// index 2 and Tf to index 3.
        /// </summary>
        public RolledAngle(float H=100f, float B=100f, float Tw=10f, float Tf=10f, float R=12f, float RE=6f)
            :
            base(SectionMacroCode.eRolledAngle_3, new float[6], 0)
        {
            Height = H;
            Width = B;
            WebThickness = Tw;
            FlangeThickness = Tf;
            Radius = R;
            EdgeRadius = RE;
        }

        /// <summary>
        /// Gives a true parameterless constructor, which one with only optional parameters is not
        /// for reflection or a new() constraint.
        /// </summary>
        public RolledAngle() : this(100, 100, 10, 10, 12, 6) { }

        /// <summary>
        /// Sets nothing; dimensions are whatever the base holds after it is built from the proxy.
        /// </summary>
        internal RolledAngle(SectionMacroProxy proxy)
            :
            base(proxy, 0)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 100)]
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

        [MacroParam("Tw", nameof(WebThickness), "Web thickness", "mm", 10)]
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

        /// <summary>
        /// RE is kept apart from R, which sits at index 4.
        /// </summary>
        [MacroParam("RE", nameof(EdgeRadius), "Radius of the plate edges", "mm", 6)]
        public float EdgeRadius
        {
            get
            {
                return Data[5];
            }
            set
            {
                Data[5] = value;
            }
        }

    }
}
