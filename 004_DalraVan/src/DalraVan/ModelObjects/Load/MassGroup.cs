/*
 * A named mass group tagged with a MassGroupType, built through its proxy and serialized whole.
 */
using System;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load;

public class MassGroup : ModelObjectWithName
{
    public MassGroupType MassGroupType { get; }
    
    private MassGroup()
    {
    }

    private MassGroup(string name, MassGroupType massGroupType, Guid instanceGuid, Guid ownerGuid)
    {
        Name = name;
        MassGroupType = massGroupType;
        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;
    }
    
    public override bool IsValid()
    {
        // Rejects the LGType_Invalid member and also any integer cast to the enum that has no
        // named member, which the first comparison alone would let through.
        return MassGroupType != MassGroupType.LGType_Invalid && Enum.IsDefined(typeof(MassGroupType), MassGroupType);
    }

    public class DeserializationProxy : CSModelObjectProxy<MassGroup>
    {
        public MassGroupType MassGroupType { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The proxy needs a non-null name and a type other than LGType_Invalid, whereas IsValid
        /// checks only the type.
        /// </summary>
        protected override bool IsSetDerived => MassGroupType != MassGroupType.LGType_Invalid && Name != null;
        protected override MassGroup DeserializeDerived() => new MassGroup(Name, MassGroupType, InstanceGuid, OwnerGuid);
    }
    
    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        serializer.Serialize(this);
    }
}
