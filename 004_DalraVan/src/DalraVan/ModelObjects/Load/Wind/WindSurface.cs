/*
 * Holds the wind load settings for a set of load-bearing surfaces. These are a category, a value,
 * a generation rule, references to shared wind and pressure objects, and, for each of the 0, 90,
 * 180 and 270 degree directions, a polygon list paired with a list of zone numbers. Referenced
 * objects live in reference wrappers that the constructor creates with this surface as owner. The
 * properties read these wrappers by casting and write them through Set. IsValid combines the
 * validity of the referenced objects with a per-direction check that zones and polygons line up
 * one to one.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
    using Serialization.SerializationAtrributes;
    using General;
    using Geometry;
    using Structural;
    using System.Collections.Generic;
    using System.Linq;
    using NorroRex.Serialization;
    using static DalraVan.ModelObjects.General.ModelObject;

    /// <summary>
    /// Represents a wind surface made up from one or more polygons. This surface is connected to a set of bar members and is used to generate automated wind loads on these members.
    /// </summary>
    [CustomSerializedName("WINDSURFACE")]
    // ReSharper disable LocalizableElement.RuleFor__SerializationAtrribute__CustomSerializedName
    public class WindSurface : ModelObjectWithName, IPortionable
    {
        /// <summary>
        /// The type (roofpitch, roofing or facing) of the windsurface
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_Category")]

        public WindSurfaceType Category { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_Value")]

        public double Value { get; set; }

        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_Auto")]

        public WindSurfaceZoneGenerationRule GenerationRule { get; set; }

        /// <summary>
        /// This getter casts the wrapped reference and this setter calls Set on the readonly
        /// wrapper instead of replacing it; the three pressure properties below work the same way.
        /// </summary>
        [CustomSerializedName("WINDSURFACE_WindGlobalID")]

        public WindGlobal WindGlobal { get => (WindGlobal)_windGlobal; set => _windGlobal.Set(value); }

        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_InnerID")]

        public WindPressureInternal WindPressureInternal { get => (WindPressureInternal)_internalPressure; set => _internalPressure.Set(value); }

        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_FrictionID")]

        public WindPressureFriction WindPressureFriction { get => (WindPressureFriction)_friction; set => _friction.Set(value); }

        // ReSharper disable once MemberCanBePrivate.Global : Required for House builder
        [CustomSerializedName("WINDSURFACE_VelocityID")]

        public WindPressureVelocity WindPressureVelocity { get => (WindPressureVelocity)_velocity; set => _velocity.Set(value); }

        /// <summary>
        /// There is no setter, so callers change the linked surfaces through this live list; its
        /// wrapper is the only one created as eOwnedBy.
        /// </summary>
        [CustomSerializedName("WINDSURFACE_SurfaceIDs")]
        public IList<ISurfaceLoadBearing> Surfaces => _loadBearings;

        #region Degrees
        /// <summary>
        /// Zones0 is read with Polygons0 by index, so the two lists must have equal length for
        /// IsValid to pass; for example, three polygons with two zones make the 0 degree check
        /// fail, and so does the whole surface.
        /// </summary>
        [CustomSerializedName("WINDSURFACE_Zones0")]
        public List<int> Zones0 { get; set; }

        [CustomSerializedName("WINDSURFACE_PolyIDs0")]
        public IList<Polygon> Polygons0 => _polygons0degree;

        [CustomSerializedName("WINDSURFACE_Zones90")]
        public List<int> Zones90 { get; set; }

        [CustomSerializedName("WINDSURFACE_PolyIDs90")]
        public IList<Polygon> Polygons90 => _polygons90degree;

        [CustomSerializedName("WINDSURFACE_Zones180")]
        public List<int> Zones180 { get; set; }

        [CustomSerializedName("WINDSURFACE_PolyIDs180")]
        public IList<Polygon> Polygons180 => _polygons180degree;

        [CustomSerializedName("WINDSURFACE_Zones270")]
        public List<int> Zones270 { get; set; }

        [CustomSerializedName("WINDSURFACE_PolyIDs270")]
        public IList<Polygon> Polygons270 => _polygons270degree;
        #endregion

        #region Fields


        /// <summary>
        /// These wrappers are readonly and created once in the constructor, so the setters above
        /// always update the same wrapper instances.
        /// </summary>
        private readonly ModObjRef<WindGlobal> _windGlobal;
        private readonly ModObjRef<WindPressureInternal> _internalPressure;
        private readonly ModObjRef<WindPressureFriction> _friction;
        private readonly ModObjRef<WindPressureVelocity> _velocity;
        private readonly ModObjRefList<ISurfaceLoadBearing> _loadBearings;
        private readonly ModObjRefList<Polygon> _polygons0degree;
        private readonly ModObjRefList<Polygon> _polygons90degree;
        private readonly ModObjRefList<Polygon> _polygons180degree;
        private readonly ModObjRefList<Polygon> _polygons270degree;

        #endregion

        [CustomSerializedName("WINDSURFACE_Name")]
        public override string Name { get; set; } = "";

        public WindSurface()
        {
            // Every wrapper gets this surface as its first argument, and all but the load-bearing
            // list use eNotSet.
            _windGlobal = new ModObjRef<WindGlobal>(this, eReferenceType.eNotSet);
            _internalPressure = new ModObjRef<WindPressureInternal>(this, eReferenceType.eNotSet);
            _friction = new ModObjRef<WindPressureFriction>(this, eReferenceType.eNotSet);
            _velocity = new ModObjRef<WindPressureVelocity>(this, eReferenceType.eNotSet);
            _loadBearings = new ModObjRefList<ISurfaceLoadBearing>(this, eReferenceType.eOwnedBy);
            _polygons0degree = new ModObjRefList<Polygon>(this, eReferenceType.eNotSet);
            _polygons90degree = new ModObjRefList<Polygon>(this, eReferenceType.eNotSet);
            _polygons180degree = new ModObjRefList<Polygon>(this, eReferenceType.eNotSet);
            _polygons270degree = new ModObjRefList<Polygon>(this, eReferenceType.eNotSet);
            // The zone lists start empty, so on a new surface each direction compares zero zones
            // with zero polygons and passes; IsValid still fails until WindGlobal and
            // WindPressureVelocity are set.
            Zones0 = new List<int>();
            Zones90 = new List<int>();
            Zones180 = new List<int>();
            Zones270 = new List<int>();
        }

        /// <summary>
        /// A missing WindGlobal or WindPressureVelocity makes the result false, because
        /// null?.IsValid() == true is false. A missing internal or friction pressure counts as
        /// valid through ?? true, and the result then depends on the four direction checks.
        /// </summary>
        public override bool IsValid()
        {
            return WindGlobal?.IsValid() == true
                   && (WindPressureInternal?.IsValid() ?? true)
                   && (WindPressureFriction?.IsValid() ?? true)
                   && WindPressureVelocity?.IsValid() == true
                   && Degree0IsValid
                   && Degree90IsValid
                   && Degree180IsValid
                   && Degree270IsValid;
        }

        /// <summary>
        /// Each direction is valid when its zone and polygon counts match and every polygon is
        /// valid; All returns true on an empty list, so an unused direction with no zones passes.
        /// </summary>
        private bool Degree0IsValid => Zones0.Count == Polygons0.Count && Polygons0.All(polygon => polygon.IsValid());
        private bool Degree90IsValid => Zones90.Count == Polygons90.Count && Polygons90.All(polygon => polygon.IsValid());
        private bool Degree180IsValid => Zones180.Count == Polygons180.Count && Polygons180.All(polygon => polygon.IsValid());
        private bool Degree270IsValid => Zones270.Count == Polygons270.Count && Polygons270.All(polygon => polygon.IsValid());

        /// <summary>
        /// The whole surface is handed to the serializer in one call.
        /// </summary>
        public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
    }
}
