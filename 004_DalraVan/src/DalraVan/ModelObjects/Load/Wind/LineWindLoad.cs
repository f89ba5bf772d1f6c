/*
 * Describes a wind force along a beam in a load case. It holds velocity, external and internal
 * pressure coefficients, reference height, frame distance and intensity, plus two end positions
 * and eccentricities. The edge is not stored here; it is read from and written to the referenced
 * beam.
 */
using System.Xml.Serialization;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;

using DalraVan.Serialization.SerializationAtrributes;
using eEnd = DalraVan.Constants.eEnd;

namespace DalraVan.ModelObjects.Load.Wind
{
	using General;

	[CustomSerializedName("LINEWINDFORCE")]
	public class LineWindLoad : ModelObject, ILoad, IName
	{
		private readonly ModObjRef<LoadCase>		_loadCase;	
		private readonly ModObjRef<Beam>			_beam;

		[CustomSerializedName("LINEWINDFORCE_Name")]
		public string Name { get; set; }

		[CustomSerializedName("LINEWINDFORCE_LoadCaseID")]
		public LoadCase LoadCase
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}

		[CustomSerializedName("LINEWINDFORCE_Velocity")]
		public double Velocity { get; set; }

		[CustomSerializedName("LINEWINDFORCE_Cpe")]
		public double Cpe { get; set; }

		[CustomSerializedName("LINEWINDFORCE_Cpi")]
		public double Cpi { get; set; }

		[CustomSerializedName("LINEWINDFORCE_RefHeight")]
		public double ReferenceHeight { get; set; }

		[CustomSerializedName("LINEWINDFORCE_FrameDist")]
		public double FrameDistance { get; set; }

		[CustomSerializedName("LINEWINDFORCE_Intensity")]
		public double Intensity { get; set; }

		[CustomSerializedName("LINEWINDFORCE_ForceOnID")]
		public Beam Beam
		{
			get => _beam;
			set => _beam.Set(value);
		}

		[CustomSerializedName("LINEWINDFORCE_EdgeID")]
		public IEdge Edge
		{
			// Returns null when no beam is set. Setting Edge changes the shared beam itself, and
			// with no beam the assignment is silently dropped, so Beam must be assigned before
			// Edge.
			get => _beam.Get?.Edge;
			set 
			{
				if (_beam.Get is not null)
					_beam.Get.Edge = value;
			}
		}

		[CustomSerializedName("LINEWINDFORCE_End1")]
		public Constants.eEnd End1 { get; set; }

		[CustomSerializedName("LINEWINDFORCE_End2")]
		public Constants.eEnd End2 { get; set; } = eEnd.EndB;

		[CustomSerializedName("LINEWINDFORCE_Pos1")]
		public double Pos1 { get; set; }

		[CustomSerializedName("LINEWINDFORCE_Pos2")]
		public double Pos2 { get; set; }

		[CustomSerializedName("LINEWINDFORCE_EccY")]
		public double EccY { get; set; }

		[CustomSerializedName("LINEWINDFORCE_EccZ")]
		public double EccZ { get; set; }

		[CustomSerializedName("LINEWINDFORCE_EccType")]
		public eEccType EccType { get; set; } = eEccType.EccType_C;

		[CustomSerializedName("LINEWINDFORCE_DirType")]
		public PlacementDirection DirectionType { get; set; }
		
		public LineWindLoad()
		{
			// Both references use eOwnedBy, unlike the eNotSet references of the other loads. Both
			// start empty, so IsValid is false until LoadCase and Beam are set.
			_loadCase = new ModObjRef<LoadCase>(this, eReferenceType.eOwnedBy);
			_beam = new ModObjRef<Beam>(this, eReferenceType.eOwnedBy);
		}

		/// <summary>
		/// Requires a valid load case and beam; the numeric fields, ends, positions and edge are
		/// not checked.
		/// </summary>
		public override bool IsValid()
		{
			return LoadCase?.IsValid() is true && Beam?.IsValid() is true
			                                   && LoadCase?.IsValid() is true;
		}

		public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
	}
}
