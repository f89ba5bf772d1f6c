/*
 * Defines two loads tied to a load case. The first is a prescribed displacement of a node, with
 * three translations in millimetres and three rotations in degrees in its own coordinate system.
 * The second is a pretension force in kilonewtons on a beam. Each keeps its links to other model
 * objects in ModObjRef fields that its properties read and write through, and each serializes
 * itself under the names its attributes give.
 */
using NorroRex.Serialization;


namespace DalraVan.ModelObjects.Load
{
	using General;
	using Geometry;
	using Serialization.SerializationAtrributes;
	using Serialization.Desc;
	using Structural;

	/// <summary>
	/// Only the load case and node are needed for validity. The coordinate system, the structural
	/// member and the six components are not checked, so an all-zero displacement still counts as
	/// valid.
	/// </summary>
	[CustomSerializedName("PRESDISP")]
	public class PrescribedDisplacement : ModelObject, ILoad, IName, ILocalCoordinateSystem
	{
		private readonly ModObjRef<CoordinateSystem> 		_localCoordSys;
		private readonly ModObjRef<Node> 					_point;
		private readonly ModObjRef<LoadCase> 				_loadCase;
		private readonly ModObjRef<IStructuralObject> 	_structuralMember;

		[CustomSerializedName("PRESCDISP_Name")]
		public string Name { get; set; } = "";

		[CustomSerializedName("PRESCDISP_MatrixID")]
		public CoordinateSystem LocalCoordinateSystem
		{
			get => _localCoordSys;
			set => _localCoordSys.Set(value);
		}

		[CustomSerializedName("PRESCDISP_PointID")]
		public Node Point
		{
			get => _point;
			set => _point.Set(value);
		}

		[CustomSerializedName("PRESCDISP_LoadCaseID")]
		public LoadCase LoadCase
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}

		[CustomSerializedName("PRESCDISP_ForceOnID")]
		public IStructuralObject StructuralMember
		{
			// Read through Get rather than the implicit conversion the other properties use,
			// because C# allows no user-defined conversion to an interface type such as
			// IStructuralObject.
			get => _structuralMember.Get;
			set => _structuralMember.Set(value);
		}

		[CustomSerializedName("PRESCDISP_X")]
		[CustomSerializedUnit(Unit.mm)]
		public float X { get; set; }

		[CustomSerializedName("PRESCDISP_Y")]
		[CustomSerializedUnit(Unit.mm)]
		public float Y { get; set; }

		[CustomSerializedName("PRESCDISP_Z")]
		[CustomSerializedUnit(Unit.mm)]
		public float Z { get; set; }

		[CustomSerializedName("PRESCDISP_Mx")]
		[CustomSerializedUnit(Unit.deg)]
		public float XX { get; set; }

		[CustomSerializedName("PRESCDISP_My")]
		[CustomSerializedUnit(Unit.deg)]
		public float YY { get; set; }

		[CustomSerializedName("PRESCDISP_Mz")]
		[CustomSerializedUnit(Unit.deg)]
		public float ZZ { get; set; }

		public PrescribedDisplacement()
		{
			_loadCase 						= new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);
			// Unlike the other references, this one is created with eOwn and filled at once with a
			// fresh CoordinateSystem. LocalCoordinateSystem is therefore not null after
			// construction unless it is later set to null.
			_localCoordSys	 				= new ModObjRef<CoordinateSystem>(this, eReferenceType.eOwn);
			_localCoordSys.Set(new CoordinateSystem());

			_point 							= new ModObjRef<Node>(this, eReferenceType.eNotSet);
			_structuralMember 				= new ModObjRef<IStructuralObject>(this, eReferenceType.eNotSet);
		}

		public override bool IsValid() => LoadCase != null && Point != null;

		public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
	}

	[CustomSerializedName("PRETENSION")]
	public class Pretension : ModelObject, ILoad, IName
	{
		private readonly ModObjRef<Beam>		_beam;
		private readonly ModObjRef<LoadCase>	_loadCase;

		[CustomSerializedName("PRETENSION_Name")]
		public string Name { get; set; } = "";

		[CustomSerializedName("PRETENSION_MemberID")]
		public Beam Beam
		{
			get => _beam;
			set => _beam.Set(value);
		}

		[CustomSerializedName("PRETENSION_LoadCaseID")]
		public LoadCase LoadCase
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}

		[CustomSerializedName("PRETENSION_Force")]
		[CustomSerializedUnit(Unit.kN)]
		public float Force { get; set; }

		/// <summary>
		/// Both references start empty, so IsValid stays false until Beam and LoadCase are
		/// assigned. Force is not checked, so zero is accepted.
		/// </summary>
		public Pretension()
		{
			_loadCase 						= new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);
			_beam 							= new ModObjRef<Beam>(this, eReferenceType.eNotSet);
		}

		public override bool IsValid() => LoadCase != null && Beam != null;

		public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
	}
}
