/*
 * Holds one displacement result as eight float lists, one for each translation and rotation
 * component. Only the nested DeserializationProxy creates instances, through the private full
 * constructor. Serialize passes the whole object to the serializer.
 */
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Result
{
    public class DisplacementResult : ModelObject
    {
        /// <summary>
        /// These lists have no initializer, so an object made by the parameterless constructor
        /// reports null for each one until something sets it. The public setters allow replacement
        /// after construction.
        /// </summary>
        public IReadOnlyList<float> X { get; set; }
        public IReadOnlyList<float> Y { get; set; }
        public IReadOnlyList<float> Z { get; set; }

        public IReadOnlyList<float> W { get; set; }

        public IReadOnlyList<float> Rx { get; set; }

        public IReadOnlyList<float> Ry { get; set; }

        public IReadOnlyList<float> Rz { get; set; }

        public IReadOnlyList<float> Rxx { get; set; }

        /// <summary>
        /// Leaves every list null and InstanceGuid and OwnerGuid at their inherited values.
        /// </summary>
        private DisplacementResult()
        {
            
        }
        
        /// <summary>
        /// Stores the lists it is given as they are, without copying them or checking them for
        /// null.
        /// </summary>
        private DisplacementResult(IReadOnlyList<float> x, IReadOnlyList<float> y, IReadOnlyList<float> z, IReadOnlyList<float> w, IReadOnlyList<float> rx, IReadOnlyList<float> ry, IReadOnlyList<float> rz, IReadOnlyList<float> rxx, System.Guid instanceGuid, System.Guid ownerGuid)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
            Rx = rx;
            Ry = ry;
            Rz = rz;
            Rxx = rxx;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer) { serializer.Serialize(this); }

        public class DeserializationProxy : CSModelObjectProxy<DisplacementResult>
        {
            protected override bool IsSetDerived => true;
            /// <summary>
            /// Defaults to an empty list, so a component absent from the stored data becomes an
            /// empty list, not null.
            /// </summary>
            public List<float> X { get; set; } = new List<float>();
            public List<float> Y { get; set; } = new List<float>();
            public List<float> Z { get; set; } = new List<float>();
            public List<float> W { get; set; } = new List<float>();
            public List<float> Rx { get; set; } = new List<float>();
            public List<float> Ry { get; set; } = new List<float>();
            public List<float> Rz { get; set; } = new List<float>();
            public List<float> Rxx { get; set; } = new List<float>();

            /// <summary>
            /// Argument order must match the constructor's, because all eight parameters have the
            /// same type and a swap would still compile.
            /// </summary>
            protected override DisplacementResult DeserializeDerived()
            {
                return new DisplacementResult(X, Y, Z, W, Rx, Ry, Rz, Rxx, InstanceGuid, OwnerGuid);
            }
        }
    }
}
