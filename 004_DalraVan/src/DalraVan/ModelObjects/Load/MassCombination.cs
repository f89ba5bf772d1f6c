/*
 * A named mass combination with no further data; it is valid, and its proxy counts as set,
 * whenever the name is non-null, so an empty string passes both checks.
 */
using System;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load;

public class MassCombination : ModelObjectWithName
{
    public override bool IsValid() => Name != null;

    
    private MassCombination()
    {
    }

    /// <summary>
    /// This constructor does not chain to the empty constructor, which holds no setup to run.
    /// </summary>
    private MassCombination(string name, Guid instanceGuid, Guid ownerGuid)
    {
        Name = name;
        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;
    }

    public class DeserializationProxy : CSModelObjectProxy<MassCombination>
    {
        public string Name { get; set; }
        protected override bool IsSetDerived => Name != null;
        protected override MassCombination DeserializeDerived() => new MassCombination(Name, InstanceGuid, OwnerGuid);
    }
    
    public override void Serialize(NorroRex.Serialization.ISerializer serializer)
    {
        serializer.Serialize(this);
    }
}
