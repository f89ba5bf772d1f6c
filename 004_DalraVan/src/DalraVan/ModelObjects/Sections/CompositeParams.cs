/*
 * Stores the composite-section settings for one Section: trapezoid sheet material, elasticity mode
 * and factor, side-rigid spring values and member imperfections. The section and material are held
 * in ModObjRef wrappers. The parameterless constructor creates those wrappers, and the full
 * constructor chains to it before calling Set on them. When reading data, the nested proxy
 * collects property values and builds the object through the full constructor, but only when a
 * section is present. That matches the single condition IsValid checks. Serialize hands the object
 * itself to the serializer.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.SerializationAtrributes;


namespace DalraVan.ModelObjects.Sections
{
    [CustomSerializedName("SECTIONCOMPOSITE")]
    public class CompositeParams : ModelObject
    {

        /// <summary>
        /// Readonly and created only in the parameterless constructor, which every constructor path
        /// runs, so the accessors below use these wrappers without null checks.
        /// </summary>
        private readonly ModObjRef<Section> _section;
        private readonly ModObjRef<IMaterial> _trapezoidMaterial;

        /// <summary>
        /// The section the parameters are applied to
        /// </summary>
        [CustomSerializedName("SECTION_COMMON_SectionID")]
        public Section Section
        {
            get => (Section)_section;
            set => _section.Set(value);
        }

        /// <summary>
        /// Parameter to specify whether trapezoid sheet is treated as elastic or as equivalent stiffness
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_AppliedElasticity")]
        public AppliedElasticity AppliedElasticity { get; set; }

        /// <summary>
        /// Non nondimensional parameter (1 ~ 4) to modify elastic modulus (Default: 2)
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_ElasticityEffParam")]
        public float ElasticityEffParam { get; set; } = 2.0f;

        /// <summary>
        /// Side rigid mode (linear spring) parameter
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_SideRigid")]
        public bool SideRigid { get; set; }

        /// <summary>
        /// Side rigid stiffness coefficient (rotational stiffness)
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_SideRigidKc")]
        public float SideRigidKc { get; set; }

        /// <summary>
        /// Side rigid stiffness coefficient (horizontal stiffness)
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_SideRigidKs")]
        public float SideRigidKs { get; set; }

        /// <summary>
        /// Member overall imperfection about the local y axis
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_MemberImperfectionY")]
        public int MemberImperfectionY { get; set; } = 1;

        /// <summary>
        /// Member overall imperfection about the local z axis
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_MemberImperfectionZ")]
        public int MemberImperfectionZ { get; set; } = 1;

        /// <summary>
        /// Select material ID for apply properties of drawing shape
        /// </summary>
        [CustomSerializedName("SECTIONCOMPOSITE_TrapezMaterialID")]
        public IMaterial TrapezoidMaterial
        {
            get => _trapezoidMaterial.Get;
            set => _trapezoidMaterial.Set(value);
        }

        public CompositeParams()
        {
            // The section wrapper uses eOwnedBy and the material wrapper uses eNotSet; both must
            // exist before any Set call, which is why the full constructor chains here.
            _section = new ModObjRef<Section>(this, eReferenceType.eOwnedBy);
            _trapezoidMaterial = new ModObjRef<IMaterial>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// Defaults match the property initializers and the proxy: ElasticityEffParam 2.0, both
        /// imperfections 1, side-rigid off with zero coefficients and ElasticMod_Ecd. The
        /// parameterless constructor leaves AppliedElasticity at the enum's default value instead.
        /// </summary>
        public CompositeParams(Section section, IMaterial trapezoidMaterial = null, AppliedElasticity appliedElasticity = AppliedElasticity.ElasticMod_Ecd, float elasticityEffParam = 2.0f, bool sideRigid = false, float sideRigidKc = 0, float sideRigidKs = 0, int memberImperfectionY = 1, int memberImperfectionZ = 1) : this()
        {
            _section.Set(section);
            // trapezoidMaterial defaults to null and is passed to Set unchanged, with no check
            // here.
            _trapezoidMaterial.Set(trapezoidMaterial);

            AppliedElasticity = appliedElasticity;
            ElasticityEffParam = elasticityEffParam;
            SideRigid = sideRigid;
            SideRigidKc = sideRigidKc;
            SideRigidKs = sideRigidKs;
            MemberImperfectionY = memberImperfectionY;
            MemberImperfectionZ = memberImperfectionZ;
        }

        /// <summary>
        /// Only the section is required, and no value is range-checked: an ElasticityEffParam of 5
        /// still passes.
        /// </summary>
        public override bool IsValid()
        {
            return Section != null;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        /// <summary>
        /// Receives deserialized property values, whose defaults match the constructor's, and turns
        /// them into a CompositeParams.
        /// </summary>
        public class CompositeParamsProxy : CSModelObjectProxy<CompositeParams>
        {
            public Section Section { get; set; }

            public AppliedElasticity AppliedElasticity { get; set; } =
               AppliedElasticity.ElasticMod_Ecd;

            public float ElasticityEffParam { get; set; } = 2.0f;

            public bool SideRigid { get; set; }

            public float SideRigidKc { get; set; }

            public float SideRigidKs { get; set; }

            public int MemberImperfectionY { get; set; } = 1;

            public int MemberImperfectionZ { get; set; } = 1;

            public IMaterial TrapezoidMaterial { get; set; }

            protected override bool IsSetDerived => Section != null;

            protected override CompositeParams DeserializeDerived()
            {
                // With no section the proxy yields null instead of a half-filled object, mirroring
                // IsValid.
                if (IsSetDerived)
                {
                    return new CompositeParams(Section, TrapezoidMaterial, AppliedElasticity, ElasticityEffParam,
                        SideRigid, SideRigidKc, SideRigidKs, MemberImperfectionY, MemberImperfectionZ);
                }
                return null;
            }
        }
    }
}
