/*
 * Holds a cold-formed sigma section as nine float dimensions and four stiffener slots on top of
 * SectionMacro. Each dimension property reads and writes one fixed index of the base Data array,
 * and each stiffener property reads and writes one fixed slot of Stiffeners. The full constructor
 * gives the base a new nine-element array and the count 4, then stores every argument through its
 * setter. The parameterless constructor chains to it with the same figures as the attribute
 * defaults. The proxy constructor sets nothing itself and leaves all values to the base.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Sigma section
    /// </summary>
    [Macro(SectionMacroCode.eColdSigmaWithStiffener_124, "CS", "ColdSigma", "ColdFormed sigma section with cold formed stiffners")]
    public sealed class ColdSigmaWithCFS : SectionMacro
    {
        /// <summary>
        /// The optional defaults match the defaults in each property's MacroParam attribute. The 4
        /// passed to the base matches the four stiffener slots, indices 0 to 3, that the properties
        /// below use.
        /// </summary>
        public ColdSigmaWithCFS(float H = 150, float B1 = 60, float B2 = 60, float T = 2, float R = 4, 
            float A1 = 40, float A2 = 40, float A = 50, float D = 20) :
            base(SectionMacroCode.eColdSigmaWithStiffener_124, new float[9], 4)
        {
            // Values reach Data only through the setters, so H lands at index 0 and D at index 8.
            // Reordering these indices would make every property read a different stored value.
            Height = H;
            Width1 = B1;
            Width2 = B2;
            Thickness = T;
            Rounding = R;
            WebA1 = A1;
            WebA2 = A2;
            Alpha = A;
            Depth = D;
        }

        /// <summary>
        /// Gives a real parameterless constructor, which a constructor with only optional
        /// parameters is not for reflection or a new() generic constraint.
        /// </summary>
        public ColdSigmaWithCFS() : this(150, 60, 60, 2, 4, 40, 40, 50, 20) { }

        /// <summary>
        /// No parameter is assigned here, so the dimensions are whatever the base holds after it is
        /// built from the proxy with the same stiffener count.
        /// </summary>
        internal ColdSigmaWithCFS(SectionMacroProxy proxy)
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

        [MacroParam("B1", nameof(Width1), "Upper flange width", "mm", 60)]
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

        [MacroParam("B2", nameof(Width2), "Lower flange width", "mm", 60)]
        public float Width2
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

        [MacroParam("A1", nameof(WebA1), "Length of the web's upper vertical part", "mm", 40)]
        public float WebA1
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

        [MacroParam("A2", nameof(WebA2), "Length of the web's lower vertical part", "mm", 40)]
        public float WebA2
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
        /// Alpha is the only parameter in degrees; the other eight are in millimetres.
        /// </summary>
        [MacroParam("A", nameof(Alpha), "Angle of the web insertion slopes", "deg", 50)]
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

        [MacroParam("D", nameof(Depth), "Depth of the web insertion", "mm", 20)]
        public float Depth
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

        /// <summary>
        /// The getters use direct casts, so an empty slot gives null, while a slot holding an
        /// object of another type throws InvalidCastException.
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
                // Writes always go through SetStiffenerAt with the same fixed index the getter
                // reads.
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
