/*
 * Three flags mark which global axes, X, Y and Z, a mass direction covers. Every flag starts true
 * on both the object and its proxy, so any flag absent from the input stays on.
 */
using System;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load;

public class MassDirection : ModelObject
{
    public bool GlobalX { get; private set; } = true;
    public bool GlobalY { get; private set; } = true;
    public bool GlobalZ { get; private set; } = true;

    private MassDirection()
    {
    }
    
    private MassDirection(bool globalX, bool globalY, bool globalZ , Guid instanceGuid, Guid ownerGuid) : this()
    {
        GlobalX = globalX;
        GlobalY = globalY;
        GlobalZ = globalZ;

        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;
    }

    /// <summary>
    /// No combination of flags is rejected, including all three false.
    /// </summary>
    public override bool IsValid() => true;
    
    public class DeserializationProxy : CSModelObjectProxy<MassDirection>
    {
        public bool GlobalX { get; set; } = true;
        public bool GlobalY { get; set; } = true;
        public bool GlobalZ { get; set; } = true;
        /// <summary>
        /// The proxy counts as set even when nothing was read, which yields a direction on all
        /// three axes.
        /// </summary>
        protected override bool IsSetDerived => true;

        protected override MassDirection DeserializeDerived() =>
            new MassDirection(GlobalX, GlobalY, GlobalZ, InstanceGuid, OwnerGuid);
    }

    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        serializer.Serialize(this);
    }
}
