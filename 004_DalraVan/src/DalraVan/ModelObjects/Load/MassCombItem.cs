/*
 * One entry of a mass combination: it links a MassCombination to a mass case and scales that case
 * by Modifier. It is built only through DeserializationProxy, and both IsSetDerived and IsValid
 * demand the two links.
 */
using System;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load;

public class MassCombItem : ModelObject
{
    private readonly ModObjRef<MassCombination> _massComb;
    /// <summary>
    /// Typed by the interface IMassCase, so the property reads it through Get, because C# allows no
    /// user-defined conversion to an interface type, unlike the MassCombination reference.
    /// </summary>
    private readonly ModObjRef<IMassCase> _massCase;
    
    public MassCombination MassCombination => _massComb;
    public IMassCase MassCase => _massCase.Get;
    
    public float Modifier { get; }

    private MassCombItem()
    {
        _massCase = new ModObjRef<IMassCase>(this, General.eReferenceType.eNotSet);
        // The combination link uses eOwnedBy, while the case link stays eNotSet.
        _massComb = new ModObjRef<MassCombination>(this, General.eReferenceType.eOwnedBy);
    }

    private MassCombItem(MassCombination massCombination, IMassCase massCase, float modifier, Guid instanceGuid, Guid ownerGuid) : this()
    {
        _massComb.Set(massCombination);
        _massCase.Set(massCase);
        Modifier = modifier;
        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;
    }

    /// <summary>
    /// Modifier is not checked, so a zero or negative factor still counts as valid.
    /// </summary>
    public override bool IsValid()
    {
        return MassCase != null && MassCombination != null;
    }
    
     public class DeserializationProxy : CSModelObjectProxy<MassCombItem>
        {
            public float Modifier { get; set; }
            public MassCombination MassCombination { get; set; }
            public IMassCase MassCase { get; set; }
            protected override bool IsSetDerived => MassCombination != null && MassCase != null;

            protected override MassCombItem DeserializeDerived() =>
                new MassCombItem(MassCombination, MassCase, Modifier, InstanceGuid, OwnerGuid);
        }
        
        public override void Serialize(NorroRex.Serialization.ISerializer serializer)
        {
            serializer.Serialize(this);
        }
}
