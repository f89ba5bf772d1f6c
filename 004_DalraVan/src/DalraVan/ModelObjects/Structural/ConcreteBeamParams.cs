/*
 * Holds concrete-beam reinforcement settings (covers, stirrup diameter, crack-width factors,
 * torsional rebar and aggregate size) together with references to a section, a rebar material and
 * lists of longitudinal and transverse rebars. Attributes give each property its serialized name
 * and, where present, its unit, and the class itself is written under CONCRETE_BEAM. References
 * live in wrappers created with this object as holder. Because it implements IReinforcement, it
 * can be assigned to a beam's Reinforcement.
 */
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural.Concrete;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.Structural
{
    using Material = DalraVan.ModelObjects.Material;

    [CustomSerializedName("CONCRETE_BEAM")]
    public class ConcreteBeamParams : ModelObject, IName, IReinforcement
    {
        /// <summary>
        /// Wrappers are created in the constructor with this object as holder, and the properties
        /// read and assign only through them.
        /// </summary>
        private readonly ModObjRef<Section> _section;
        private readonly ModObjRefList<Rebar_Longitudinal> _longitudinalRebars;
        private readonly ModObjRefList<Rebar_Transverse> _transverseRebars;
        private readonly ModObjRef<Material.Rebar> _rebarMaterial;

        [CustomSerializedName("CONCRETE_BEAM_RebarCorrugation")]
        public bool RebarCorrugated { get; set; } = true;

        /// <summary>
        /// Covers default to 30 and the stirrup diameter to 8, in the millimetres their attributes
        /// declare.
        /// </summary>
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_BottomConcreteCover")]
        public float BottomConcreteCover { get; set; } = 30f;


        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_TopConcreteCover")]
        public float TopConcreteCover { get; set; } = 30f;

        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_SideConcreteCover")]
        public float SideConcreteCover { get; set; } = 30f;
        
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_LinkDiameter")]
        public float StirrupDiameter { get; set; } = 8f;

        [CustomSerializedName("CONCRETE_BEAM_Name")]
        public string Name { get; set; } = "";



        /// <summary>
        /// Creates the four reference wrappers before any property can touch them. No section,
        /// material or rebars are set here.
        /// </summary>
        public ConcreteBeamParams() : base()
        {
            _section = new ModObjRef<Section>(this, eReferenceType.eNotSet);
            _longitudinalRebars = new ModObjRefList<Rebar_Longitudinal>(this, eReferenceType.eNotSet);
            _transverseRebars = new ModObjRefList<Rebar_Transverse>(this, eReferenceType.eNotSet);
            _rebarMaterial = new ModObjRef<Material.Rebar>(this, eReferenceType.eNotSet);
        }


        [CustomSerializedName("CONCRETE_BEAM_SectionID")]
        public Section Section
        {
            get
            {
                return _section;
            }
            set
            {
                _section.Set(value);
            }
        }
        [CustomSerializedName("CONCRETE_BEAM_RebarMaterialID")]
        public Material.Rebar RebarMaterial
        {
            get
            {
                return _rebarMaterial;
            }
            set
            {
                _rebarMaterial.Set(value);
            }
        }
        /// <summary>
        /// The lists are get-only, so callers change the rebars through the returned list and
        /// cannot replace it.
        /// </summary>
        [CustomSerializedName("CONCRETE_BEAM_LongitudinalRebarIDs")]
        public IList<Rebar_Longitudinal> LongitudinalRebars
        {
            get
            {
                return _longitudinalRebars;
            }
        }
        [CustomSerializedName("CONCRETE_BEAM_TransverseRebarIDs")]
        public IList<Rebar_Transverse> TransverseRebars
        {
            get
            {
                return _transverseRebars;
            }
        }

        /// <summary>
        /// This and the following settings have no initializer, so they start at 0 or false.
        /// </summary>
        [CustomSerializedUnit(Unit.deg)]
        [CustomSerializedName("CONCRETE_BEAM_AnglecCompressedZone")]
        public float CompressionZoneAngleDeg { get; set; }

        [CustomSerializedName("CONCRETE_BEAM_ConsiderTorsionalRebar")]
        public bool ConsiderTorsionalRebarArea { get; set; }

        [CustomSerializedUnit(Unit.mm2)]
        [CustomSerializedName("CONCRETE_BEAM_TorsionalRebarArea")]
        public float TorsionalRebarArea { get; set; }

        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_CrackWidthFacShortTermLoad")]
        public float CrackWidthFacShortTermLoad { get; set; }

        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_CrackWidthFacLongTermLoad")]
        public float CrackWidthFacLongTermLoad { get; set; }

        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("CONCRETE_BEAM_dG_Max")]
        public float MaxAggregateDiameter { get; set; }

        /// <summary>
        /// Always reports valid, without checking any field.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }
        /// <summary>
        /// A missing section prints as null instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return Name + " on Section: " + (Section?.Name ?? "null");
        }
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
