/*
 * Stores the steel design results for a beam, as a set of parallel lists of floats and design-type
 * or subform codes, together with the load combinations they refer to. Both constructors build the
 * combination reference list first, and the public constructor then fills it and takes over every
 * other list as given. Reading from storage goes through the nested DeserializationProxy. The
 * proxy collects each list into a mutable List and then hands them all to the public constructor.
 * Writing goes through Serialize, which passes the whole object to the serializer.
 */
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace DalraVan.ModelObjects.Result
{
    public class DesignSteelBeam : ModelObject
    {
        /// <summary>
        /// Holds the referenced load combinations through the model's reference list rather than a
        /// plain list; it is created with this object as owner and reference type eNotSet.
        /// </summary>
        private readonly ModObjRefList<LoadCombination> _combination;
        public IReadOnlyList<LoadCombination> Combination => _combination;
        /// <summary>
        /// The empty-list initializers apply only when the private constructor runs alone. The
        /// public constructor replaces every one of them, including with null if null is passed.
        /// </summary>
        public IReadOnlyList<float> R_Sign { get; } = new List<float>();
        public IReadOnlyList<SteelDesignType> SignVer { get; } = new List<SteelDesignType>();
        public IReadOnlyList<SteelDesignSubform> SignForm { get; } = new List<SteelDesignSubform>();
        public IReadOnlyList<float> R_El { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_N { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_My { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_Mz { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_Vy { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_Vz { get; } = new List<float>();
        public IReadOnlyList<float> R_Pure_T { get; } = new List<float>();
        public IReadOnlyList<float> R_Plast { get; } = new List<float>();
        public IReadOnlyList<SteelDesignSubform> SignPlForm { get; } = new List<SteelDesignSubform>();
        public IReadOnlyList<float> R_Cons { get; } = new List<float>();
        public IReadOnlyList<float> R_ShearB { get; } = new List<float>();
        public IReadOnlyList<float> R_Stab { get; } = new List<float>();
        public IReadOnlyList<float> R_StableL { get; } = new List<float>();
        public IReadOnlyList<SteelDesignSubform> SignSLForm { get; } = new List<SteelDesignSubform>();
        public IReadOnlyList<float> R_OSRM { get; } = new List<float>();

        /// <summary>
        /// Every other constructor chains here with : this(), so _combination exists before
        /// anything is added to it.
        /// </summary>
        private DesignSteelBeam()
        {
            _combination = new ModObjRefList<LoadCombination>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// The lists are stored as the same instances the caller passes in, not copied. A caller
        /// that later changes one of those lists changes what this object reports.
        /// </summary>
        public DesignSteelBeam(
            IReadOnlyList<LoadCombination> loadCombinations,
            IReadOnlyList<float> r_Sign,
            IReadOnlyList<SteelDesignType> signVer,
            IReadOnlyList<SteelDesignSubform> signForm,
            IReadOnlyList<float> r_El,
            IReadOnlyList<float> r_Pure,
            IReadOnlyList<float> r_Pure_N,
            IReadOnlyList<float> r_Pure_My,
            IReadOnlyList<float> r_Pure_Mz,
            IReadOnlyList<float> r_Pure_Vy,
            IReadOnlyList<float> r_Pure_Vz,
            IReadOnlyList<float> r_Pure_T,
            IReadOnlyList<float> r_Plast,
            IReadOnlyList<SteelDesignSubform> signPlForm,
            IReadOnlyList<float> r_Cons,
            IReadOnlyList<float> r_ShearB,
            IReadOnlyList<float> r_Stab,
            IReadOnlyList<float> r_StableL,
            IReadOnlyList<SteelDesignSubform> signSLForm,
            IReadOnlyList<float> r_OSRM,
            System.Guid instanceGuid,
            System.Guid ownerGuid) : this()
        {
            // Runs after the chained private constructor has created _combination; the rest of the
            // lists are plain assignments.
            _combination.AddMultiple(loadCombinations);
            R_Sign = r_Sign;
            SignVer = signVer;
            SignForm = signForm;
            R_El = r_El;
            R_Pure = r_Pure;
            R_Pure_N = r_Pure_N;
            R_Pure_My = r_Pure_My;
            R_Pure_Mz = r_Pure_Mz;
            R_Pure_Vy = r_Pure_Vy;
            R_Pure_Vz = r_Pure_Vz;
            R_Pure_T = r_Pure_T;
            R_Plast = r_Plast;
            SignPlForm = signPlForm;
            R_Cons = r_Cons;
            R_ShearB = r_ShearB;
            R_Stab = r_Stab;
            R_StableL = r_StableL;
            SignSLForm = signSLForm;
            R_OSRM = r_OSRM;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }
        /// <summary>
        /// Returns true without looking at any list, so empty lists, null lists or lists of
        /// different lengths all pass.
        /// </summary>
        public override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Written through the serializer; read back through DeserializationProxy.
        /// </summary>
        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }

        /// <summary>
        /// Receives values from the deserializer through its settable properties, then builds the
        /// real object in DeserializeDerived.
        /// </summary>
        public class DeserializationProxy : CSModelObjectProxy<DesignSteelBeam>
        {
            /// <summary>
            /// Returns true no matter which lists were read, unlike the proxies that require a
            /// reference to be present.
            /// </summary>
            protected override bool IsSetDerived => true;

            /// <summary>
            /// Each list starts empty, so a field missing from the stored data reaches the
            /// constructor as an empty list rather than null.
            /// </summary>
            public List<LoadCombination> Combination { get; set; } = new List<LoadCombination>();
            public List<float> R_Sign { get; set; } = new List<float>();
            public List<SteelDesignType> SignVer { get; set; } = new List<SteelDesignType>();
            public List<SteelDesignSubform> SignForm { get; set; } = new List<SteelDesignSubform>();
            public List<float> R_El { get; set; } = new List<float>();
            public List<float> R_Pure { get; set; } = new List<float>();
            public List<float> R_Pure_N { get; set; } = new List<float>();
            public List<float> R_Pure_My { get; set; } = new List<float>();
            public List<float> R_Pure_Mz { get; set; } = new List<float>();
            public List<float> R_Pure_Vy { get; set; } = new List<float>();
            public List<float> R_Pure_Vz { get; set; } = new List<float>();
            public List<float> R_Pure_T { get; set; } = new List<float>();
            public List<float> R_Plast { get; set; } = new List<float>();
            public List<SteelDesignSubform> SignPlForm { get; set; } = new List<SteelDesignSubform>();
            public List<float> R_Cons { get; set; } = new List<float>();
            public List<float> R_ShearB { get; set; } = new List<float>();
            public List<float> R_Stab { get; set; } = new List<float>();
            public List<float> R_StableL { get; set; } = new List<float>();
            public List<SteelDesignSubform> SignSLForm { get; set; } = new List<SteelDesignSubform>();
            public List<float> R_OSRM { get; set; } = new List<float>();

            /// <summary>
            /// Passes the arguments in the public constructor's order. Swapping two lists of the
            /// same element type, for example R_Pure_My and R_Pure_Mz, would still compile but
            /// would put the values under the wrong properties.
            /// </summary>
            protected override DesignSteelBeam DeserializeDerived()
            {
                return new DesignSteelBeam(Combination,
                    R_Sign,
                    SignVer,
                    SignForm,
                    R_El,
                    R_Pure,
                    R_Pure_N,
                    R_Pure_My,
                    R_Pure_Mz,
                    R_Pure_Vy,
                    R_Pure_Vz,
                    R_Pure_T,
                    R_Plast,
                    SignPlForm,
                    R_Cons,
                    R_ShearB,
                    R_Stab,
                    R_StableL,
                    SignSLForm,
                    R_OSRM,
                    InstanceGuid, 
                    OwnerGuid);
            }
        }
    }
}
