/*
 * Models a named diaphragm that refers to one load transfer surface through a reference wrapper
 * held by the diaphragm. It is serialized under STRUCTURAL_DIAPHRAGM.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    [CustomSerializedName("STRUCTURAL_DIAPHRAGM")]
    public class Diaphragm : ModelObjectWithName,IPortionable
    {
        private ModObjRef<LoadTransferSurface> _loadTransferSurface;

        [CustomSerializedName("Structural_DIAPHRAGM_Name")]
        public override string Name { get; set; }

        [CustomSerializedName("Structural_DIAPHRAGM_LTSID")]
        public LoadTransferSurface LoadTransferSurface
        {
            get
            {
                return _loadTransferSurface;
            }
            set
            {
                _loadTransferSurface.Set(value);
            }
        }

        public Diaphragm() : base()
        {
            // The wrapper must exist before the chained constructors assign LoadTransferSurface.
            _loadTransferSurface = new ModObjRef<LoadTransferSurface>(this, eReferenceType.eNotSet);
        }
        public Diaphragm(LoadTransferSurface loadTransferSurface, string name = "") : this()
        {
            LoadTransferSurface = loadTransferSurface;
            Name = name;
        }
        /// <summary>
        /// Restores the instance and owner guids after the public constructor has set the surface
        /// and name.
        /// </summary>
        private Diaphragm(LoadTransferSurface loadTransferSurface, System.Guid instanceGuid, System.Guid ownerGuid, string name = "") : this(loadTransferSurface, name)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Valid only when a surface is set and is itself valid; a null surface gives false.
        /// </summary>
        public override bool IsValid()
        {
            return LoadTransferSurface?.IsValid() == true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public override string ToString()
        {
            // No separator is added, so a name of Floor gives FloorDiaphragm.
            return Name + "Diaphragm";
        }
    }
}
