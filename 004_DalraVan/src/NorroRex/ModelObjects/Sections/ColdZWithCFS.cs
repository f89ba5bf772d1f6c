/*
 * Holds a cold-formed Z section as five float dimensions and six stiffener slots on top of
 * SectionMacro. Each dimension property maps to one fixed index of the base Data array. The web
 * stiffener spans two slots: its setter splits a doubled stiffener across slots 2 and 3, and its
 * getter joins them again. The parameterless constructor chains to the full one with the attribute
 * defaults, and the proxy constructor leaves all values to the base.
 */
using DalraVan.ModelObjects.Sections;

namespace NorroRex.ModelObjects.Sections
{
    /// <summary>
    /// Z section
    /// </summary>
    [Macro(SectionMacroCode.eColdZWithStiffener_122, "CZ", "Cold-Z", "ColdFormed Z section with cold formed stiffners")]
    public sealed class ColdZWithCFS : SectionMacro
    {
        /// <summary>
        /// There are only five dimensions, but the stiffener count is 6: edge top 0, flange top 1,
        /// web 2 and 3, flange bottom 4, edge bottom 5.
        /// </summary>
        public ColdZWithCFS(float H=150, float B1= 50, float B2= 50, float T= 2, float R= 4) : base(SectionMacroCode.eColdZWithStiffener_122,
            new float[5], 6)
        {
            Height = H;
            Width1 = B1;
            Width2 = B2;
            Thickness = T;
            Radius = R;
        }

        /// <summary>
        /// Same figures as the optional defaults and the MacroParam defaults.
        /// </summary>
        public ColdZWithCFS() : this(150, 50, 50, 2, 4) { }


        /// <summary>
        /// Sets no dimension itself; the base builds state from the proxy with six stiffener slots.
        /// </summary>
        internal ColdZWithCFS(SectionMacroProxy proxy)
            :
            base(proxy, 6)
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

        [MacroParam("B1", nameof(Width1), "Top flange width", "mm", 50)]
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

        [MacroParam("B2", nameof(Width2), "Bottom flange width", "mm", 50)]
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

        [MacroParam("R", nameof(Radius), "Radius", "mm", 4)]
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


        [MacroStiffener(Sections.StiffenerType.CFSEdgeTop, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeTop
        {
            get
            {
                return (SecDraft_EdgeStiffener)Stiffeners[0];
            }
            set
            {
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

        /// <summary>
        /// The web is the only stiffener here that occupies two slots, so the other stiffener
        /// properties sit one index further on than in the four-slot sections.
        /// </summary>
        [MacroStiffener(Sections.StiffenerType.CFSWeb, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSWeb
        {
            get
            {
                // Direct cast: an empty slot 2 gives null, and a slot 2 holding another type
                // throws.
                SecDraft_IntermediateStiffener result = (SecDraft_IntermediateStiffener)Stiffeners[2];
                // Using as means slot 3 gives null both when it is empty and when it holds another
                // type, and in either case InitDouble is skipped.
                SecDraft_IntermediateStiffener sdir = Stiffeners[3] as SecDraft_IntermediateStiffener;
                if (sdir != null)
                    result.InitDouble(sdir);
                return result;
            }
            set
            {
                SetStiffenerAt(2, value);
                // Slot 3 is rewritten on every set and cleared when the new value is null or not
                // doubled, so a doubled stiffener left over from before never remains next to a
                // single one.
                if (value != null && value.IsDouble)
                    SetStiffenerAt(3, value.GetDoubledStiffener());
                else
                    SetStiffenerAt(3, null);
            }
        }

        /// <summary>
        /// Index 4 comes after the two web slots 2 and 3.
        /// </summary>
        [MacroStiffener(Sections.StiffenerType.CFSFlangeBottom, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSFlangeBottom
        {
            get
            {
                return (SecDraft_IntermediateStiffener)Stiffeners[4];
            }
            set
            {
                SetStiffenerAt(4, value);
            }
        }

        [MacroStiffener(Sections.StiffenerType.CFSEdgeBottom, Sections.StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeBottom
        {
            get
            {
                return (SecDraft_EdgeStiffener)Stiffeners[5];
            }
            set
            {
                SetStiffenerAt(5, value);
            }
        }

    }
}
