/*
 * Describes a thermal load on one beam within one load case, with temperatures T1, T2 and a
 * reference Tref, all serialized in degrees Celsius under MEMBERTHERMAL names. The beam and load
 * case are held behind reference wrappers built in the constructor. The load counts as valid only
 * once both are assigned.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load
{
    [CustomSerializedName("MEMBERTHERMAL")]
    public class BeamThermal : ModelObject, ILoad
    {
        [CustomSerializedName("MEMBERTHERMAL_ForceOnID")]
        public Beam Beam
        {
            get => _beam;
            set => _beam.Set(value);
        }

        [CustomSerializedName("MEMBERTHERMAL_LoadCaseID")]
        public LoadCase LoadCase
        {
            get => _loadCase;
            set => _loadCase.Set(value);
        }

        [CustomSerializedName("MEMBERTHERMAL_EdgeID")]
        public IEdge Edge
        {
            // The getter gives null when no beam is set. The setter writes straight onto the
            // referenced beam's own edge, so a beam must be assigned first, and the change lands
            // on that beam object, not on anything held by this load.
            get => _beam.Get?.Edge;
            set => _beam.Get.Edge = value;
        }

        [CustomSerializedName("MEMBERTHERMAL_Dir")]
        public ThermalDirection Direction { get; set; }

        [CustomSerializedName("MEMBERTHERMAL_Name")]
        public string Name { get; set; } = "";

        [CustomSerializedName("MEMBERTHERMAL_T1")]
        [CustomSerializedUnit(Unit.Celsius)]
        public float T1 { get; set; } = 20f;

        [CustomSerializedName("MEMBERTHERMAL_T2")]
        [CustomSerializedUnit(Unit.Celsius)]
        public float T2  { get; set; } =  20f;

        [CustomSerializedName("MEMBERTHERMAL_Tref")]
        [CustomSerializedUnit(Unit.Celsius)]
        public float Tref { get; set; } =  20f;

        public BeamThermal()
        {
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
