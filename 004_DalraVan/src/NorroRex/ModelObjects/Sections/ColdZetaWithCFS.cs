/*
 * Holds a cold-formed zeta section as ten float dimensions and four stiffener slots on top of
 * SectionMacro. Each dimension property reads and writes one fixed index of the base Data array,
 * and each stiffener property reads and writes one fixed slot. The full constructor gives the base
 * a ten-element array and the count 4, then stores every argument through its setter. The
 * parameterless constructor repeats the attribute defaults, and the proxy constructor leaves all
 * values to the base.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Zeta section
    /// </summary>
    [Macro(SectionMacroCode.eColdZetaWithStiffener_125, "Zeta", "ColdZeta", "ColdFormed zeta section with cold formed stiffners")]
    public sealed class ColdZetaWithCFS : SectionMacro
    {
        /// <summary>
        /// The ten arguments fill Data indices 0 to 9 in order. The 4 matches stiffener slots 0 to
        /// 3: edge top, flange top, flange bottom and edge bottom. There is no web stiffener slot,
        /// unlike the Z section.
        /// </summary>
        public ColdZetaWithCFS(float H=150, float B1= 50, float B2= 50, float T= 2, float R= 4,
            float A1= 20, float A2= 20, float A= 30, float D1= 20, float D2= 20) : base(SectionMacroCode.eColdZetaWithStiffener_125,
            new float[10], 4)
        {
            Height = H;
            Width1 = B1;
            // Argument B2 is stored through WidthU, which is the property carrying symbol B2.
            WidthU = B2;
            Thickness = T;
            Rounding = R;
            Web1 = A1;
            Web2 = A2;
            Alpha = A;
            WebInsert1 = D1;
            WebInsert2 = D2;
        }

        /// <summary>
        /// Same figures as the optional defaults and the MacroParam defaults, including 30 degrees
        /// for Alpha.
        /// </summary>
        public ColdZetaWithCFS() : this(150, 50, 50, 2, 4, 20, 20, 30, 20, 20) { }

        /// <summary>
        /// Sets no dimension itself; values come from the base after it is built from the proxy.
        /// </summary>
        internal ColdZetaWithCFS(SectionMacroProxy proxy)
            :
            base(proxy, 4)
        {
        }

        [MacroParam("H", nameof(Height), "Height", "mm", 150)]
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

        [MacroParam("B1", nameof(Width1), "Upper flange width", "mm", 50)]
        public float Width1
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
        /// The property name differs from the Width2 pattern of the sibling sections, but the
        /// symbol and the index 2 are the same.
        /// </summary>
        [MacroParam("B2", nameof(WidthU), "Lower flange width", "mm", 50)]
        public float WidthU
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
        [MacroParam("T", nameof(Thickness), "Thickness", "mm", 2)]
        public float Thickness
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

        [MacroParam("R", nameof(Rounding), "Rounding radius", "mm", 4)]
        public float Rounding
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

        [MacroParam("A1", nameof(Web1), "Upper vertical part of web", "mm", 20)]
        public float Web1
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

        [MacroParam("A2", nameof(Web2), "Lower vertical part of web", "mm", 20)]
        public float Web2
        {
            get
            {
                return Data[6];
            }
            set
            {
                Data[6] = value;
            }
        }

        /// <summary>
        /// Alpha is the only parameter in degrees; all the others are in millimetres.
        /// </summary>
        [MacroParam("A", nameof(Alpha), "Angle of web insert slope", "deg", 30)]
        public float Alpha
        {
            get
            {
                return Data[7];
            }
            set
            {
                Data[7] = value;
            }
        }

        /// <summary>
        /// D1 and D2 take the last two indices, 8 and 9, so the array passed to the base needs ten
        /// elements for these setters.
        /// </summary>
        [MacroParam("D1", nameof(WebInsert1), "Depth of the upper web insert", "mm", 20)]
        public float WebInsert1
        {
            get
            {
                return Data[8];
            }
            set
            {
                Data[8] = value;
            }
        }

        [MacroParam("D2", nameof(WebInsert2), "Depth of the lower web insert", "mm", 20)]
        public float WebInsert2
        {
            get
            {
                return Data[9];
            }
            set
            {
                Data[9] = value;
            }
        }

        /// <summary>
        /// The getters use direct casts, so an empty slot gives null, while an object of another
        /// type throws InvalidCastException.
        /// </summary>
        [MacroStiffener(Sections.StiffenerType.CFSEdgeTop, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeTop
        {
            get
            {
                return (SecDraft_EdgeStiffener)Stiffeners[0];
            }
            set
            {
                // Writes go through SetStiffenerAt with the same index the getter reads.
                SetStiffenerAt(0, value);
            }
        }

        [MacroStiffener(Sections.StiffenerType.CFSFlangeTop, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSFlangeTop
        {
            get
            {
                return (SecDraft_IntermediateStiffener)Stiffeners[1];
            }
            set
            {
                SetStiffenerAt(1, value);
            }
        }

        [MacroStiffener(Sections.StiffenerType.CFSFlangeBottom, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSFlangeBottom
        {
            get
            {
                return (SecDraft_IntermediateStiffener)Stiffeners[2];
            }
            set
            {
                SetStiffenerAt(2, value);
            }
        }

        [MacroStiffener(Sections.StiffenerType.CFSEdgeBottom, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeBottom
        {
            get
            {
                return (SecDraft_EdgeStiffener)Stiffeners[3];
            }
            set
            {
                SetStiffenerAt(3, value);
            }
        }

    }
}
