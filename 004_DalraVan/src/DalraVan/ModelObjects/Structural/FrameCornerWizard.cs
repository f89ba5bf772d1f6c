/*
 * Holds a single model-wide settings object for frame corners: an on/off flag and a list of
 * references to model portions. Its InstanceGuid is pinned to one fixed GUID, so every instance
 * reports the same identity. IsValid always returns true, and serialization passes the object to
 * the serializer as a plain ModelObject.
 */
using System;
using System.Collections.Generic;
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    [CustomSerializedName("FRAMECORNERWIZARD")]
    public class FrameCornerWizard : ModelObject
    {
        private readonly ModObjRefList<ModelPortion> _portions;

        public static Guid GlobalInstanceGuid => new Guid("7013de72-162d-477d-b1ae-8a9d28f54226");

        public override Guid InstanceGuid
        {
            get => GlobalInstanceGuid;

            // Any assigned value is ignored and the fixed GUID is written to the base instead, so
            // deserialization cannot change the identity.
            set => base.InstanceGuid = GlobalInstanceGuid;
        }

        [CustomSerializedName("FRAMECORNERWIZARD_PortionIDs")]
        public IList<ModelPortion> Portions => _portions;

        [CustomSerializedName("FRAMECORNERWIZARD_On")]
        public bool On { get; set; }

        public FrameCornerWizard()
        {
            _portions = new ModObjRefList<ModelPortion>(this, eReferenceType.eNotSet);
        }

        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer)
        {
            // The cast makes overload resolution pick the serializer's ModelObject overload at
            // compile time.
            serializer.Serialize((ModelObject)this);
        }
    }
}
