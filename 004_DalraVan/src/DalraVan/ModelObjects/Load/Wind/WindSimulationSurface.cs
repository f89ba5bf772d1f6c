/*
 * Ties a load-bearing surface to the four wind settings used for it: global values, velocity,
 * internal pressure and friction. Each link sits in a reference wrapper created in the
 * constructor. The surface counts as valid only when all five links are set and each target
 * reports itself valid.
 */
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("WINDSIMULATIONSURFACE")]
	public class WindSimulationSurface : ModelObjectWithName, IPortionable
	{
		/// <summary>
		/// Unlike SurfaceWindLoad, which creates its wrappers with eOwnedBy, these are created with
		/// eNotSet. The readonly fields keep the wrappers fixed while the setters retarget them
		/// through Set.
		/// </summary>
		private readonly ModObjRef<WindGlobal> _windGlobal;
		private readonly ModObjRef<WindPressureVelocity> _velocity;
		private readonly ModObjRef<WindPressureInternal> _internalPressure;
		private readonly ModObjRef<WindPressureFriction> _friction;
		private readonly ModObjRef<ISurfaceLoadBearing> _loadBearing;

		[CustomSerializedName("WINDSIMULATIONSURFACE_Category")]
		public WindSimulationSurfaceType Category { get; set; }
		
		[CustomSerializedName("WINDSIMULATIONSURFACE_WindGlobalID")]
		public WindGlobal WindGlobal
		{
			get => _windGlobal;
			set => _windGlobal.Set(value);
		}

		[CustomSerializedName("WINDSIMULATIONSURFACE_VelocityID")]
		public WindPressureVelocity WindPressureVelocity
		{
			get => _velocity;
			set => _velocity.Set(value);
		}

		[CustomSerializedName("WINDSIMULATIONSURFACE_InnerID")]
		public WindPressureInternal WindPressureInternal
		{
			get => _internalPressure;
			set => _internalPressure.Set(value);
		}

		[CustomSerializedName("WINDSIMULATIONSURFACE_FrictionID")]
		public WindPressureFriction WindPressureFriction
		{
			get => _friction;
			set => _friction.Set(value);
		}

		[CustomSerializedName("WINDSIMULATIONSURFACE_SurfaceID")]
		public ISurfaceLoadBearing LoadBearingObject
		{
			get => _loadBearing.Get;
			set => _loadBearing.Set(value);
		}

		[CustomSerializedName("WINDSIMULATIONSURFACE_Name")]
		public override string Name { get; set; } = "";

		public WindSimulationSurface()
		{
			_windGlobal = new ModObjRef<WindGlobal>(this, eReferenceType.eNotSet);
			_internalPressure = new ModObjRef<WindPressureInternal>(this, eReferenceType.eNotSet);
			_friction = new ModObjRef<WindPressureFriction>(this, eReferenceType.eNotSet);
			_velocity = new ModObjRef<WindPressureVelocity>(this, eReferenceType.eNotSet);
			_loadBearing = new ModObjRef<ISurfaceLoadBearing>(this, eReferenceType.eNotSet);
		}
		
		public override bool IsValid()
		{
			// WindGlobal, WindPressureVelocity and WindPressureFriction always report valid. In
			// practice this checks that those three are set, that the internal pressure lists have
			// equal lengths, and that the load-bearing object passes its own check.
			if (this.WindGlobal?.IsValid() != true || this.WindPressureInternal?.IsValid() != true || this.WindPressureFriction?.IsValid() != true ||
			    this.WindPressureVelocity?.IsValid() != true || LoadBearingObject?.IsValid() != true)
				return false;

			return true;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
