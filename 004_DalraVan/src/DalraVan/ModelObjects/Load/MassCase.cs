/*
 * Describes a named mass case that points to a style, a mass group and two mass directions, one
 * for vibration and one for seismic use. Each link is held in a ModObjRef created by the case and
 * exposed through a property that converts the reference to the target object. Instances are built
 * through the nested DeserializationProxy, which gathers the read values and calls the private
 * constructor, and Serialize hands the whole object to the serializer.
 */
using System;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Load;

public class MassCase : ModelObjectWithName, IMassCase
{
    private readonly ModObjRef<General.Style> _style;
    public General.Style Style => _style;
    
    private readonly ModObjRef<MassGroup> _massGroup;
    public MassGroup MassGroup => _massGroup;
    
    private readonly ModObjRef<MassDirection> _vibrationMassDirection;
    public MassDirection VibrationMassDirection => _vibrationMassDirection;
    
    private readonly ModObjRef<MassDirection> _seismicMassDirection;
    public MassDirection SeismicMassDirection => _seismicMassDirection;

    /// <summary>
    /// Creates the four empty references. The other constructor chains here first because the
    /// readonly fields are assigned only here, and its Set calls would otherwise run on null.
    /// </summary>
    private MassCase()
    {
        _style = new ModObjRef<General.Style>(this, General.eReferenceType.eNotSet);
        _massGroup = new ModObjRef<MassGroup>(this, General.eReferenceType.eNotSet);
        _vibrationMassDirection = new ModObjRef<MassDirection>(this, General.eReferenceType.eNotSet);
        _seismicMassDirection = new ModObjRef<MassDirection>(this, General.eReferenceType.eNotSet);
    }

    private MassCase(string name, General.Style style, MassGroup massGroup, MassDirection vibrationMassDirection,
        MassDirection seismicMassDirection, Guid instanceGuid, Guid ownerGuid) : this()
    {
        Name = name;
        _style.Set(style);
        _massGroup.Set(massGroup);
        _vibrationMassDirection.Set(vibrationMassDirection);
        _seismicMassDirection.Set(seismicMassDirection);
        
        InstanceGuid = instanceGuid;
        OwnerGuid = ownerGuid;
    }
    
    /// <summary>
    /// Only the mass group is required, so style and either direction may stay unset.
    /// </summary>
    public override bool IsValid()
    {
        return MassGroup != null;
    }
    
     public class DeserializationProxy : CSModelObjectProxy<MassCase>
        {
            public string Name { get; set; }
            public General.Style Style { get; set; }
            public MassGroup MassGroup { get; set; }
            public MassDirection VibrationMassDirection { get; set; }
            public MassDirection SeismicMassDirection { get; set; }

            /// <summary>
            /// Mirrors IsValid: a proxy that has a mass group counts as set even when style or
            /// directions are missing.
            /// </summary>
            protected override bool IsSetDerived => MassGroup != null;
            protected override MassCase DeserializeDerived() => new MassCase(Name, Style, MassGroup,
                VibrationMassDirection, SeismicMassDirection, InstanceGuid, OwnerGuid);
        }
        
        public override void Serialize(NorroRex.Serialization.ISerializer serializer)
        {
            serializer.Serialize(this);
        }
}
