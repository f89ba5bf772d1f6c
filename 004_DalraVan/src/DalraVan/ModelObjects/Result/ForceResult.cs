/*
 * Holds one force result as seven float lists. These are one axial list, two shear lists, two
 * moment lists, and the T and B lists. The properties are get-only and are set only by the private
 * full constructor. That constructor is reached only through the nested DeserializationProxy.
 * Serialize passes the whole object to the serializer.
 */
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Result
{
    public class ForceResult : ModelObject
    {
        /// <summary>
        /// Leaves all seven lists null because the get-only properties have no initializers.
        /// </summary>
        private ForceResult()
        {
        }

        private ForceResult(
            IReadOnlyList<float> n,
            IReadOnlyList<float> vy,
            IReadOnlyList<float> vz,
            IReadOnlyList<float> my,
            IReadOnlyList<float> mz,
            IReadOnlyList<float> t,
            IReadOnlyList<float> b,
            System.Guid instanceGuid,
            System.Guid ownerGuid)
        {
            N = n;
            Vy = vy;
            Vz = vz;
            My = my;
            Mz = mz;
            T = t;
            B = b;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Get-only auto-properties can be assigned only in a constructor, so once built, an object
        /// cannot be given a different list, though the list itself can still change.
        /// </summary>
        public IReadOnlyList<float> N { get; }
        public IReadOnlyList<float> Vy { get; }
        public IReadOnlyList<float> Vz { get; }
        public IReadOnlyList<float> My { get; }
        public IReadOnlyList<float> Mz { get; }
        public IReadOnlyList<float> T { get; }
        public IReadOnlyList<float> B { get; }

        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }
        
        public class DeserializationProxy : CSModelObjectProxy<ForceResult>
        {
            protected override bool IsSetDerived => true;
            /// <summary>
            /// Starts empty, so a missing field still reaches the constructor as an empty list.
            /// </summary>
            public List<float> N { get; set; } = new List<float>();
            public List<float> Vy { get; set; } = new List<float>();
            public List<float> Vz { get; set; } = new List<float>();
            public List<float> My { get; set; } = new List<float>();
            public List<float> Mz { get; set; } = new List<float>();
            public List<float> T { get; set; } = new List<float>();
            public List<float> B { get; set; } = new List<float>();

            protected override ForceResult DeserializeDerived()
            {
                return new ForceResult(N, Vy, Vz, My, Mz, T, B, InstanceGuid, OwnerGuid);
            }
        }
    }
}
