/*
 * Describes one wind force on a surface: the load case it belongs to, the load-bearing object and
 * optional polygon it acts on, and its scalar wind values, friction flag and display colour.
 * Object links are held in reference wrappers created in the constructor, and the public
 * properties read and write through them. Each property carries the tag it is serialized under,
 * and validity depends on the linked load case, load-bearing object and resolved polygon.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("SURFWINDFORCE")]
	public class SurfaceWindLoad : ModelObjectWithName
	{
		public enum FrictionDirection {X, Y}
		
		#region Fields

		/// <summary>
		/// All four wrappers are created in the constructor with this instance passed in. The
		/// fields are readonly, so the property setters retarget a wrapper through Set instead of
		/// replacing it.
		/// </summary>
		private readonly ModObjRef<LoadCase> _loadCase;
		private readonly ModObjRef<Polygon> _polygon;
		private readonly ModObjRef<WindSurface> _windSurface;
		private readonly ModObjRef<ISurfaceLoadBearing> _loadBearingObject;

        #endregion
        
		#region Properties
        
		[CustomSerializedName("SURFWINDFORCE_LoadCaseID")]
		public LoadCase LoadCase 
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}

		[CustomSerializedName("SURFWINDFORCE_PolygonID")]
		public Polygon Polygon
		{
			// A load with no polygon of its own falls back to its load-bearing object's polygon.
			// If that object is also unset, the result is null.
			get => _polygon.Get ?? LoadBearingObject?.Polygon;
			set => _polygon.Set(value);
		}

		[CustomSerializedName("SURFWINDFORCE_WindSurfaceID")]
		public WindSurface WindSurface 
		{
			get => _windSurface.Get;
			set => _windSurface.Set(value);
		}

		[CustomSerializedName("SURFWINDFORCE_ForceOnID")]
		public ISurfaceLoadBearing LoadBearingObject 
		{
			get => _loadBearingObject.Get;
			set => _loadBearingObject.Set(value);
		}

		[CustomSerializedName("SURFWINDFORCE_Velocity")]
		public double Velocity { get; set; }

		[CustomSerializedName("SURFWINDFORCE_Cpe")]
		public double Cpe { get; set; }

		[CustomSerializedName("SURFWINDFORCE_Cpi")]
		public double Cpi { get; set; }

		[CustomSerializedName("SURFWINDFORCE_RefHeight")]
		public double ReferenceHeight { get; set; }

		[CustomSerializedName("SURFWINDFORCE_MulFac")]
		public double Multiplier { get; set; } = 1.0;

		[CustomSerializedName("SURFWINDFORCE_Intensity")]
		public double Intensity { get; set; }
		
		[CustomSerializedName("SURFWINDFORCE_IsFriction")]
		public bool IsFriction { get; set; }

		[CustomSerializedName("SURFWINDFORCE_FrictionDir")]
		public FrictionDirection FrictionDir { get; set; }
		
		[CustomSerializedName("SURFWINDFORCE_UseOwnColor")]
		public bool UseOwnColor { get; set; }

		[CustomSerializedName("SURFWINDFORCE_Color")]
		public Color Color { get; set; } = Color.Black;
		
		[CustomSerializedName("SURFWINDFORCE_Name")]
		public override string Name { get; set; } = "";

		#endregion

		#region Constructor
		
		public SurfaceWindLoad()
		{
			_loadCase = new ModObjRef<LoadCase>(this, eReferenceType.eOwnedBy);
			_polygon = new ModObjRef<Polygon>(this, eReferenceType.eOwnedBy);
			_windSurface = new ModObjRef<WindSurface>(this, eReferenceType.eOwnedBy);
			_loadBearingObject = new ModObjRef<ISurfaceLoadBearing>(this, eReferenceType.eOwnedBy);
		}
		
		#endregion
		
		public override bool IsValid()
		{
			// The polygon checked here is the resolved one, so a load without its own polygon
			// passes when its load-bearing object's polygon is valid. Using `?.` with `!= true`
			// treats a missing reference the same as a failed check.
			if (LoadBearingObject?.IsValid() != true || LoadCase?.IsValid() != true || Polygon?.IsValid() != true)
                return false;

			return true;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
