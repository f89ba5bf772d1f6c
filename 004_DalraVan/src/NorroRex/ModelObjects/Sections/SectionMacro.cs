/*
 * Defines parametric cross-section macros. An abstract base holds a macro code, a float array of
 * dimension parameters and a fixed-size list of stiffener references, and sealed subclasses expose
 * named properties that read and write fixed slots of those arrays. Deserialization starts at
 * SectionMacroProxy, which checks that it is complete and calls DeserializeSectionMacroManual.
 * That method handles four codes itself and passes the rest to DeserializeSectionMacro, which
 * picks a subclass whose proxy constructor chains to the base to copy the code, data, guids,
 * owning section and stiffeners. Each subclass passes the same stiffener count from both of its
 * constructors, so the indices its stiffener properties use exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.RCMacro;

namespace NorroRex.ModelObjects.Sections
{
    public abstract class SectionMacro : ModelObject
    {
        /// <summary>
        /// Maps the proxy's code to the matching subclass, whose proxy constructor copies
        /// everything from the proxy. Any code not listed, Unset included, throws
        /// NotImplementedException. It is normally reached as the fallback of
        /// DeserializeSectionMacroManual.
        /// </summary>
        public static SectionMacro DeserializeSectionMacro(SectionMacroProxy macroData)
        {
            var macro = macroData.SecMacroCode;
            switch (macro)
            {
                case SectionMacroCode.eColdCHS_19: return new ColdCHS(macroData);
                case SectionMacroCode.eColdCWithStiffener_123: return new ColdCWithCFS(macroData);
                case SectionMacroCode.eColdL_113: return new ColdL(macroData);
                case SectionMacroCode.eColdOmegaWithStiffener_126: return new ColdOmegaWithCFS(macroData);
                case SectionMacroCode.eRHS_21: return new ColdRHS(macroData);
                case SectionMacroCode.eSHS_20: return new ColdSHS(macroData);
                case SectionMacroCode.eColdSigmaWithStiffener_124: return new ColdSigmaWithCFS(macroData);
                case SectionMacroCode.eColdZetaWithStiffener_125: return new ColdZetaWithCFS(macroData);
                case SectionMacroCode.eColdZWithStiffener_122: return new ColdZWithCFS(macroData);
                case SectionMacroCode.eRolledAngle_3: return new RolledAngle(macroData);
                case SectionMacroCode.eHotCHS_8: return new RolledCHS(macroData);
                case SectionMacroCode.eFlateShape_10: return new RolledFlat(macroData);
                case SectionMacroCode.eRolledIorH_1: return new RolledIorH(macroData);
                case SectionMacroCode.eRolledParallelU_7: return new RolledParallelU(macroData);
                case SectionMacroCode.eHotRHS_4: return new RolledRHS(macroData);
                case SectionMacroCode.eRoundBar_114: return new RolledRoundBar(macroData);
                case SectionMacroCode.eHotSHS_11: return new RolledSHS(macroData);
                case SectionMacroCode.eSquareSteel_22: return new RolledSquare(macroData);
                case SectionMacroCode.eT_16: return new RolledT(macroData);
                case SectionMacroCode.eWeldedBox_102: return new WeldedBox(macroData);
                case SectionMacroCode.eWeldedC_119: return new WeldedC(macroData);
                case SectionMacroCode.eW_HalfMaltese_111: return new WeldedHalfMaltese(macroData);
                case SectionMacroCode.eW_Hat_112: return new WeldedHat(macroData);
                case SectionMacroCode.eWeldedIorH_101: return new WeldedIorH(macroData);
                case SectionMacroCode.eW_Maltese_110: return new WeldedMaltese(macroData);
                case SectionMacroCode.eWQSection_116: return new WeldedQ(macroData);
                case SectionMacroCode.eWeldedIorH_Slant_118: return new WeldedSlantedIH(macroData);
                case SectionMacroCode.eWeldedT_115: return new WeldedT(macroData);
                default: throw new NotImplementedException("SectionMacro with code: "+ macroData.SecMacroCode.ToString() + " is not implemented.");
            }
        }

        /// <summary>
        /// Reference to the owning Section, created with eOwnedBy in the private constructor. The
        /// property casts it on read and writes through Set.
        /// </summary>
        private readonly ModelObject.ModObjRef<Section> _section;
        public DalraVan.ModelObjects.Sections.Section Section
        {
            get => (Section)_section;
            set => _section.Set(value);
        }

        /// <summary>
        /// Dimension parameters in the slot order each subclass fixes. The array passed to the
        /// constructor is kept as it is, so its length must cover the highest index a subclass
        /// property reads. For example, ColdCHS passes new float[2] and uses Data[0] as diameter
        /// and Data[1] as thickness.
        /// </summary>
        public float[] Data { get; }

        /// <summary>
        /// Its length is fixed by stiffenerCount at construction. It is exposed read-only, and all
        /// writes go through SetStiffenerAt.
        /// </summary>
        private readonly ReadOnlyModObjRefList<SecDraft_Stiffener> _stiffeners;
        public IReadOnlyList<SecDraft_Stiffener> Stiffeners => _stiffeners;

        /// <summary>
        /// Writes one stiffener slot, whose index must be below the stiffener count given at
        /// construction. The subclasses' stiffener property setters and the proxy constructor use
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetStiffenerAt(int index, SecDraft_Stiffener stiffener)
        {
            _stiffeners.SetRefAt(index, stiffener);
        }

        public SectionMacroCode SectionMacroCode { get; }

        /// <summary>
        /// Every constructor chain ends here. It creates the section reference and a stiffener list
        /// with stiffenerCount slots before any value is assigned, so later steps can set into
        /// both.
        /// </summary>
        private SectionMacro(int stiffenerCount = 0)
        {
            _section = new ModObjRef<Section>(this, eReferenceType.eOwnedBy);
            _stiffeners = new ReadOnlyModObjRefList<SecDraft_Stiffener>(
                new ModObjRefList<SecDraft_Stiffener>(this,
                    eReferenceType.eNotSet,
                    stiffenerCount));
        }

        /// <summary>
        /// Used by the subclasses' parameter constructors. Data is the caller's array, which is
        /// still empty here; the subclass fills it through its properties after this returns.
        /// </summary>
        protected internal SectionMacro(SectionMacroCode sectionMacroCode,
            float[] sectionMacroData, int stiffenerCount = 0)
            : this(stiffenerCount)
        {
            SectionMacroCode = sectionMacroCode;
            Data = sectionMacroData;
        }

        /// <summary>
        /// Adds identity on top of the plain constructor. A missing owner guid becomes Guid.Empty.
        /// The section is set last, because the reference it writes into is created by the chained
        /// constructor.
        /// </summary>
        private SectionMacro(SectionMacroCode sectionMacroCode,
            Section cSSection,
            float[] sectionMacroData,
            Guid instGuid, int stiffenerCount = 0, Guid? ownerGuid = null)
            : this(sectionMacroCode, sectionMacroData, stiffenerCount)
        {
            InstanceGuid = instGuid;
            OwnerGuid = ownerGuid ?? Guid.Empty;
            Section = cSSection;
        }

        /// <summary>
        /// Serialized form of a macro: a code, the owning section, parameter values as a list and
        /// stiffeners in slot order.
        /// </summary>
        public class SectionMacroProxy : CSModelObjectProxy<SectionMacro>
        {
            public Section Section { get; set; }
            public SectionMacroCode SecMacroCode { get; set; }
            public List<float> SectionMacroData { get; set; } = new List<float>();
            public List<SecDraft_Stiffener> Stiffeners { get; set; } = new List<SecDraft_Stiffener>();

            /// <summary>
            /// Complete only with at least one data value, a section and a code other than Unset.
            /// With a null data list, ?. yields null, the comparison is false and no exception is
            /// thrown.
            /// </summary>
            protected override bool IsSetDerived => SectionMacroData?.Count() > 0 && Section != null && SecMacroCode != SectionMacroCode.Unset;
            /// <summary>
            /// An incomplete proxy yields null instead of throwing. A complete one goes through the
            /// manual dispatcher, so the legacy and reinforced codes are matched before the general
            /// switch.
            /// </summary>
            protected override SectionMacro DeserializeDerived() {
                if (IsSetDerived)
                    return SectionMacro.DeserializeSectionMacroManual(this); 
                return null;
            }
        }
        /// <summary>
        /// Turns the proxy's data list into a new array and passes the guids and section through.
        /// Each proxy stiffener i is written to slot i of a list sized by stiffCount; ColdCWithCFS,
        /// for example, passes 6, giving slots 0 to 5.
        /// </summary>
        protected internal SectionMacro(SectionMacroProxy proxy, int stiffCount = 0)
            : this(proxy.SecMacroCode,
                proxy.Section, proxy.SectionMacroData.ToArray(), proxy.InstanceGuid, stiffCount,
                proxy.OwnerGuid)
        {
            for (int i = 0; i < proxy.Stiffeners.Count; i++)
            {
                _stiffeners.SetRefAt(i, proxy.Stiffeners[i]);
            }
        }

        /// <summary>
        /// Valid when Data holds at least as many values as the descriptor gives for this code,
        /// with extra values allowed. For example, a ColdL with four values is valid while the
        /// descriptor's ParamCount for eColdL_113 is four or less.
        /// </summary>
        public override bool IsValid() => SectionMacroDescriptor.Instance.Macros[SectionMacroCode].ParamCount <= Data.Length;

        /// <summary>
        /// Hands itself to the serializer, whose overload for SectionMacro does the work.
        /// </summary>
        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }

        /// <summary>
        /// Matches four codes first (the legacy rectangle and three reinforced shapes) and sends
        /// every other code to DeserializeSectionMacro, where unlisted codes throw.
        /// </summary>
        public static SectionMacro DeserializeSectionMacroManual(SectionMacroProxy macroData)
        {
            var macroCode = macroData.SecMacroCode;
            switch (macroCode)
            {
                case SectionMacroCode.eRectangular_406: return new RectangularLegacy(macroData);
                case SectionMacroCode.eReinforcedRectangular_802: return new RCRectangular(macroData);
                case SectionMacroCode.eReinforcedColumnCircle_804: return new ColumnCircular(macroData);
                case SectionMacroCode.eReinforcedColumnRectangle_805: return new ColumnRectangular(macroData);
                default: return DeserializeSectionMacro(macroData);
            }
        }
    }

    /// <summary>
    /// Circular hollow section with two parameters and no stiffener slots.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eColdCHS_19, "CFCHS", "ColdFormedCHS", "ColdFormed circular hollow section")]
    public sealed class ColdCHS : SectionMacro
    {
        /// <summary>
        /// Allocates two slots, then writes D and T through the properties into Data[0] and
        /// Data[1]. The default values match the MacroParam defaults of 300 and 18.
        /// </summary>
        public ColdCHS(float D = 300, float T = 18) : base(SectionMacroCode.eColdCHS_19, new float[2])
        {
            Diameter = D;
            Thickness = T;
        }
        /// <summary>
        /// Chains the same values as the optional-parameter defaults.
        /// </summary>
        public ColdCHS() : this(300, 18) { }
        /// <summary>
        /// No stiffeners, so the base is called with the default count of 0.
        /// </summary>
        internal ColdCHS(SectionMacroProxy proxy) : base(proxy) { }

        [MacroParam("D", "Diameter", "Outer Diameter", "mm", 300F)]
        public float Diameter { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 18F)]
        public float Thickness { get { return Data[1]; } set { Data[1] = value; } }
    }

    /// <summary>
    /// Five parameters and six stiffener slots: 0 top edge, 1 top flange, 2 web, 3 web partner when
    /// doubled, 4 bottom flange and 5 bottom edge.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eColdCWithStiffener_123, "CC", "Cold-C", "Cold formed C section with cold formed stiffners")]
    public sealed class ColdCWithCFS : SectionMacro
    {
        /// <summary>
        /// The 6 here must match the count in the proxy constructor below, or the stiffener
        /// properties would index past the list.
        /// </summary>
        public ColdCWithCFS(float H = 150, float B1 = 90, float B2 = 90, float T = 2, float R = 4) : base(SectionMacroCode.eColdCWithStiffener_123, new float[5], 6)
        {
            Height = H;
            Width1 = B1;
            Width2 = B2;
            Thickness = T;
            Radius = R;
        }
        public ColdCWithCFS() : this(150, 90, 90, 2, 4) { }
        /// <summary>
        /// Uses the same six slots as the parameter constructor, so proxy stiffeners land at the
        /// indices the properties read.
        /// </summary>
        internal ColdCWithCFS(SectionMacroProxy proxy) : base(proxy, 6) { }

        [MacroParam("H", "Height", "Height", "mm", 150F)]
        public float Height { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("B1", "Width1", "Upper flange width", "mm", 90F)]
        public float Width1 { get { return Data[1]; } set { Data[1] = value; } }
        [MacroParam("B2", "Width2", "Lower flange width", "mm", 90F)]
        public float Width2 { get { return Data[2]; } set { Data[2] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 2F)]
        public float Thickness { get { return Data[3]; } set { Data[3] = value; } }
        [MacroParam("R", "Radius", "Rounding radius", "mm", 4F)]
        public float Radius { get { return Data[4]; } set { Data[4] = value; } }

        /// <summary>
        /// Slot 0 is cast to an edge stiffener; a slot holding another stiffener type makes this
        /// getter throw InvalidCastException.
        /// </summary>
        [MacroStiffener(StiffenerType.CFSEdgeTop, StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeTop
        {
            get { return (SecDraft_EdgeStiffener)Stiffeners[0]; }
            set { SetStiffenerAt(0, value); }
        }

        [MacroStiffener(StiffenerType.CFSFlangeTop, StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSFlangeTop
        {
            get { return (SecDraft_IntermediateStiffener)Stiffeners[1]; }
            set { SetStiffenerAt(1, value); }
        }
        [MacroStiffener(StiffenerType.CFSWeb, StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSWeb
        {
            // Slot 2 holds the web stiffener. When slot 3 holds an intermediate stiffener,
            // InitDouble pairs it into the slot 2 object, so the caller gets one object that
            // carries both.
            get
            {
                var stiff0 = (SecDraft_IntermediateStiffener)Stiffeners[2];
                var stiff1 = Stiffeners[3] as SecDraft_IntermediateStiffener;
                if (stiff1 != null)
                    stiff0.InitDouble(stiff1);
                return stiff0;
            }
            // Slot 2 takes the value. Slot 3 gets the doubled partner only for a doubled stiffener
            // and is cleared otherwise, so the getter never pairs in a partner left from an
            // earlier doubled value.
            set
            {
                SetStiffenerAt(2, value);
                if (value != null && value.IsDouble)
                    SetStiffenerAt(3, value.GetDoubledStiffener());
                else
                    SetStiffenerAt(3, null);
            }
        }
        [MacroStiffener(StiffenerType.CFSFlangeBottom, StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSFlangeBottom
        {
            get { return (SecDraft_IntermediateStiffener)Stiffeners[4]; }
            set { SetStiffenerAt(4, value); }
        }

        [MacroStiffener(StiffenerType.CFSEdgeBottom, StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeBottom
        {
            get { return (SecDraft_EdgeStiffener)Stiffeners[5]; }
            set { SetStiffenerAt(5, value); }
        }
    }

    /// <summary>
    /// Angle with four parameters and no stiffener slots.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eColdL_113, "CL", "Cold-L", "Cold formed angle section")]
    public sealed class ColdL : SectionMacro
    {
        public ColdL(float H = 400, float B = 300, float T = 20, float R = 30) : base(SectionMacroCode.eColdL_113, new float[4])
        {
            Height = H;
            Width = B;
            Thickness = T;
            Radius = R;
        }
        public ColdL() : this(400, 300, 20, 30) { }
        internal ColdL(SectionMacroProxy proxy) : base(proxy) { }

        [MacroParam("H", "Height", "Height", "mm", 400F)]
        public float Height { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("B", "Width", "Width", "mm", 300F)]
        public float Width { get { return Data[1]; } set { Data[1] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 20F)]
        public float Thickness { get { return Data[2]; } set { Data[2] = value; } }
        [MacroParam("R", "Radius", "Radius", "mm", 30F)]
        public float Radius { get { return Data[3]; } set { Data[3] = value; } }
    }

    /// <summary>
    /// Six parameters and eight stiffener slots. The properties use slot 0 for the first bottom
    /// edge, 1 and 2 for the first web pair, 3 for the middle-only web, 5 and 6 for the second web
    /// pair and 7 for the second bottom edge.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eColdOmegaWithStiffener_126, "CO", "Cold-Omega", "ColdFormed omega section with cold formed stiffners")]
    public sealed class ColdOmegaWithCFS : SectionMacro
    {
        /// <summary>
        /// Alpha is given in degrees, while the other five parameters are in millimetres.
        /// </summary>
        public ColdOmegaWithCFS(float H = 40, float B = 50, float A = 20, float T = 2.5f, float R = 4, float a = 90) : base(SectionMacroCode.eColdOmegaWithStiffener_126, new float[6], 8)
        {
            Height = H;
            Width = B;
            Leg = A;
            Thickness = T;
            Radius = R;
            Alpha = a;
        }
        public ColdOmegaWithCFS() : this(40, 50, 20, 2.5f, 4, 90) { }
        /// <summary>
        /// Passes 8 like the parameter constructor, so slot 7 exists for CFSEdgeBottom1.
        /// </summary>
        internal ColdOmegaWithCFS(SectionMacroProxy proxy) : base(proxy, 8) { }

        [MacroParam("H", "Height", "Height", "mm", 40)]
        public float Height { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("B", "Width", "Width of the top part", "mm", 50)]
        public float Width { get { return Data[1]; } set { Data[1] = value; } }
        [MacroParam("A", "Leg", "Length of the legs", "mm", 20)]
        public float Leg { get { return Data[2]; } set { Data[2] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 2.5F)]
        public float Thickness { get { return Data[3]; } set { Data[3] = value; } }
        [MacroParam("R", "Radius", "Radius", "mm", 4F)]
        public float Radius { get { return Data[4]; } set { Data[4] = value; } }
        [MacroParam("a", "Alpha", "Angle", "deg", 90F)]
        public float Alpha { get { return Data[5]; } set { Data[5] = value; } }

        [MacroStiffener(StiffenerType.CFSEdgeBottom, StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeBottom
        {
            get { return (SecDraft_EdgeStiffener)Stiffeners[0]; }
            set { SetStiffenerAt(0, value); }
        }

        [MacroStiffener(StiffenerType.CFSWeb, StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSWeb
        {
            // Same pairing as ColdCWithCFS.CFSWeb, here on slots 1 and 2.
            get
            {
                var stiff0 = (SecDraft_IntermediateStiffener)Stiffeners[1];
                var stiff1 = Stiffeners[2] as SecDraft_IntermediateStiffener;
                if (stiff1 != null)
                    stiff0.InitDouble(stiff1);
                return stiff0;
            }
            // Clears slot 2 unless the value is doubled, for the same reason as the other web
            // setters.
            set
            {
                SetStiffenerAt(1, value);
                if (value != null && value.IsDouble)
                    SetStiffenerAt(2, value.GetDoubledStiffener());
                else
                    SetStiffenerAt(2, null);
            }
        }
        /// <summary>
        /// A single slot with no doubled partner, limited by its attribute to the middle placement.
        /// </summary>
        [MacroStiffener(StiffenerType.CFSWeb, StiffenerPlacement.CFSMiddleOnly)]
        public SecDraft_IntermediateStiffener CFSWeb1
        {
            get { return (SecDraft_IntermediateStiffener)Stiffeners[3]; }
            set { SetStiffenerAt(3, value); }
        }

        [MacroStiffener(StiffenerType.CFSWeb, StiffenerPlacement.CFSAny)]
        public SecDraft_IntermediateStiffener CFSWeb2
        {
            // Second web pair on slots 5 and 6, read the same way as the first pair.
            get
            {
                var stiff0 = (SecDraft_IntermediateStiffener)Stiffeners[5];
                var stiff1 = Stiffeners[6] as SecDraft_IntermediateStiffener;
                if (stiff1 != null)
                    stiff0.InitDouble(stiff1);
                return stiff0;
            }
            // Writes slots 5 and 6 the same way as the first web setter writes slots 1 and 2.
            set
            {
                SetStiffenerAt(5, value);
                if (value != null && value.IsDouble)
                    SetStiffenerAt(6, value.GetDoubledStiffener());
                else
                    SetStiffenerAt(6, null);
            }
        }
        [MacroStiffener(StiffenerType.CFSEdgeBottom, StiffenerPlacement.CFSAny)]
        public SecDraft_EdgeStiffener CFSEdgeBottom1
        {
            get { return (SecDraft_EdgeStiffener)Stiffeners[7]; }
            set { SetStiffenerAt(7, value); }
        }
    }

    /// <summary>
    /// Built from code eRHS_21, the code the deserialization switch maps to this class. It has four
    /// parameters and no stiffeners.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eRHS_21, "CFRHS", "ColdFormedRHS", "Cold formed rectangular hollow section")]
    public sealed class ColdRHS : SectionMacro
    {
        public ColdRHS(float H = 100, float B = 80, float T = 5, float R = 15) : base(SectionMacroCode.eRHS_21, new float[4])
        {
            Height = H;
            Width = B;
            Thickness = T;
            Radius = R;
        }
        public ColdRHS() : this(100, 80, 5, 15) { }
        internal ColdRHS(SectionMacroProxy proxy) : base(proxy) { }

        [MacroParam("H", "Height", "Height", "mm", 100F)]
        public float Height { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("B", "Width", "Width", "mm", 80F)]
        public float Width { get { return Data[1]; } set { Data[1] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 5F)]
        public float Thickness { get { return Data[2]; } set { Data[2] = value; } }
        [MacroParam("R", "Radius", "Radius", "mm", 15F)]
        public float Radius { get { return Data[3]; } set { Data[3] = value; } }
    }

    /// <summary>
    /// Three parameters with no separate width slot; built from code eSHS_20, which the switch maps
    /// here.
    /// </summary>
    [MacroAttribute(SectionMacroCode.eSHS_20, "CFSHS", "ColdFormedSHS", "Cold formed square hollow section")]
    public sealed class ColdSHS : SectionMacro
    {
        public ColdSHS(float H = 100, float T = 8, float R = 20) : base(SectionMacroCode.eSHS_20, new float[3])
        {
            Height = H;
            Thickness = T;
            Radius = R;
        }
        public ColdSHS() : this(100, 8, 20) { }
        internal ColdSHS(SectionMacroProxy proxy) : base(proxy) { }

        [MacroParam("H", "Height", "Height", "mm", 100F)]
        public float Height { get { return Data[0]; } set { Data[0] = value; } }
        [MacroParam("T", "Thickness", "Thickness", "mm", 8F)]
        public float Thickness { get { return Data[1]; } set { Data[1] = value; } }
        [MacroParam("R", "Radius", "Radius", "mm", 20F)]
        public float Radius { get { return Data[2]; } set { Data[2] = value; } }
    }
}
