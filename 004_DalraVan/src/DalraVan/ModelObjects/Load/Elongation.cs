/*
 * Describes an imposed change of length on one beam in one load case, with DeltaLength serialized
 * in millimetres under ELONGATION names. The beam and load case sit behind reference wrappers
 * created in the constructor. IsValid requires both to be assigned but does not check DeltaLength,
 * so a value of zero still passes.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load
{
    [CustomSerializedName("ELONGATION")]
    public class Elongation : ModelObject, ILoad
    {
        [CustomSerializedName("ELONGATION_MemberID")]
        public Beam Beam
        {
            get => _beam;
            set => _beam.Set(value);
        }

        [CustomSerializedName("ELONGATION_LoadCaseID")]
        public LoadCase LoadCase
        {
            get => _loadCase;
            set => _loadCase.Set(value);
        }

        [CustomSerializedName("ELONGATION_dLength")]
        [CustomSerializedUnit(Unit.mm)]
        public float DeltaLength { get; set; }

        [CustomSerializedName("ELONGATION_Name")]
        public string Name { get; set; } = "";

        public Elongation()
        {
            // Both references start with the eNotSet type, unlike the eOwn references
            // LinearSurfaceLoad uses for its point nodes.
            _loadCase = new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);
            _beam = new ModObjRef<Beam>(this, eReferenceType.eNotSet);
        }

        public override bool IsValid() =>
            LoadCase != null && Beam != null;

        public override void Serialize(ISerializer serializer) =>
            serializer.Serialize(this);

        private readonly ModObjRef<Beam> _beam;
        private readonly ModObjRef<LoadCase> _loadCase;
    }
}
