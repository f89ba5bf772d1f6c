/*
 * Describes a rolled joint in section drafting: one web plate segment, one or more flange plate
 * segments and a radius. The web sits in an eOwnedBy reference and the flanges in a reference
 * list. Only the private constructor fills these and Radius; the nested proxy calls it while
 * reading data and passes the instance and owner Guids along. An object from the public
 * constructor has no web, no flanges and a radius of 0, so IsValid rejects it.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DalraVan.ModelObjects.Sections
{
    [CustomSerializedName("SECDRAFT_ROLLED_CONNECTION")]
    public class RolledConnection : ModelObject
    {
        private readonly ModObjRef<SecDraft_PlateSegment> _web;
        private readonly ModObjRefList<SecDraft_PlateSegment> _flanges;

        [CustomSerializedName("SECDRAFT_ROLLED_CONNECTION_WebPlateSegmentID")]
        public SecDraft_PlateSegment Web => (SecDraft_PlateSegment)_web;

        [CustomSerializedName("SECDRAFT_ROLLED_CONNECTION_FlangePlateSegmentIDs")]
        public IReadOnlyList<SecDraft_PlateSegment> Flanges => _flanges;

        [CustomSerializedName("SECDRAFT_ROLLED_CONNECTION_Radius")]
        public double Radius { get; }

        public RolledConnection()
        {
            _web = new ModObjRef<SecDraft_PlateSegment>(this, eReferenceType.eOwnedBy);
            _flanges = new ModObjRefList<SecDraft_PlateSegment>(this);

        }

        /// <summary>
        /// Chains to this() so both wrappers exist before Set and Add. Flanges are added in
        /// enumeration order, and duplicates are not filtered.
        /// </summary>
        private RolledConnection(SecDraft_PlateSegment web, IEnumerable<SecDraft_PlateSegment> flanges, double radius, Guid instanceGuid, Guid ownerGuid) : this()
        {
            _web.Set(web);
            foreach (var flange in flanges)
            {
                _flanges.Add(flange);
            }
            Radius = radius;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid()
        {
            // A null web yields null, which is not true, so the check fails. A radius of 0 or an
            // empty flange list also returns false before any flange is checked.
            if (Web?.IsValid() == true && Radius > 0 && Flanges.Count > 0)
            {
                return Flanges.All(s => s.IsValid());
            }
            return false;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public class DeserializationProxy : CSModelObjectProxy<RolledConnection>
        {
            public SecDraft_PlateSegment Web { get; set; }
            public List<SecDraft_PlateSegment> Flanges { get; set; } = new List<SecDraft_PlateSegment>();
            public double Radius { get; set; }

            /// <summary>
            /// Needs the same web, flange and radius conditions as IsValid, but does not check each
            /// segment's own validity.
            /// </summary>
            protected override bool IsSetDerived => Web != null && Flanges.Count != 0 && Radius > 0;

            protected override RolledConnection DeserializeDerived()
            {
                // Passes the proxy's InstanceGuid and OwnerGuid, so the new object carries over
                // the Guids read with the data.
                return new RolledConnection(Web, Flanges, Radius, InstanceGuid, OwnerGuid);
            }
        }
    }
}
