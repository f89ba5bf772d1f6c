/*
 * Models a load spread over a polygonal area of a load-bearing surface in a load case, scaled by a
 * multiplier. DirectionType chooses its local coordinate system. The base class keeps that system
 * in step with the direction mode and the polygon. Its nested proxy rebuilds a uniform or linear
 * load from deserialized fields. UniformSurfaceLoad adds constant X, Y and Z components and
 * requires at least one of them to be nonzero.
 */
using System;
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Load
{
	using System.Collections.Generic;
	using Geometry;
	using General;
	using Constants;
	using CsMath;
	using Structural;
	
	public abstract class SurfaceLoad : ModelObjectWithName, ISurfaceLoad, ILocalCoordinateSystem
	{
		private readonly ModObjRef<LoadCase>					_loadCase;
		private readonly ModObjRef<Polygon>						_polygon;
		private readonly ModObjRef<ISurfaceLoadBearing>			_loadBearingObject;
		private readonly ModObjRef<CoordinateSystem>			_localCoordSys;

		private eDirectionType 								_directionType;

		public double Multiplier { get; set; } = 1.0;

		public CoordinateSystem LocalCoordinateSystem => _localCoordSys;
		public eDirectionType DirectionType
		{
			get => _directionType;
			// Local takes the polygon's own coordinate system through HandleValueChange. Any other
			// mode replaces the current system with a new one on the global XY plane, owned by
			// OwnerGuid, so switching modes discards an earlier user plane.
			set
			{
				_directionType = value;

				if (value == eDirectionType.Local)
					HandleValueChange(this, EventArgs.Empty);
				else
					_localCoordSys.Set(new CoordinateSystem(Plane.GlobalXY, OwnerGuid));
			}
		}

		public LoadCase LoadCase
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}
		public Polygon Polygon
		{
			// When no polygon of its own is set, this falls back to the load-bearing object's
			// polygon, so the load then uses the bearer's outline.
			get => _polygon.Get ?? LoadBearingObject?.Polygon;
			set => _polygon.Set(value);
		}
		public ISurfaceLoadBearing LoadBearingObject
		{
			get => _loadBearingObject.Get;
			set => _loadBearingObject.Set(value);
		}

		/// <summary>
		/// The coordinate system reference stays empty until DirectionType is assigned or
		/// HandleValueChange runs in Local mode, so IsValid fails on a freshly built load.
		/// </summary>
		public SurfaceLoad()
		{
			_loadCase			 		= new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);
			// Only this reference is registered with HandleValueChange, which re-reads the
			// polygon's coordinate system in Local mode.
			_polygon			 		= new ModObjRef<Polygon>(this, HandleValueChange, eReferenceType.eNotSet);
			_loadBearingObject 			= new ModObjRef<ISurfaceLoadBearing>(this, eReferenceType.eNotSet);
			_localCoordSys				= new ModObjRef<CoordinateSystem>(this, eReferenceType.eNotSet);
		}

		/// <summary>
		/// Order matters here. Assigning DirectionType first creates a fresh global XY system, and
		/// only then is its plane overwritten; reversed, the setter would replace the user plane
		/// with GlobalXY.
		/// </summary>
		public void SetUserCoordinateSystem(Plane plane)
		{
			DirectionType = eDirectionType.UserCoordSys;
			LocalCoordinateSystem.Value	= plane;
		}

		private void HandleValueChange(object sender, EventArgs e)
		{
			if (DirectionType == eDirectionType.Local)
				_localCoordSys.Set(Polygon?.LocalCoordinateSystem);
		}

		protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
		{
			// Every direction but Local gets its own coordinate system re-owned here; in Local mode
			// the system is the polygon's.
			if (DirectionType != eDirectionType.Local)
				ModelObject.SetOwnerGuidRecursive(ownerGuid, LocalCoordinateSystem, alreadyDone);

			base.SetOwnerGuidRecursiveDerived(ownerGuid, alreadyDone);
		}

		/// <summary>
		/// Every reference must be present and valid and the multiplier nonzero. A null member
		/// yields false through the "is true" pattern instead of throwing.
		/// </summary>
		public override bool IsValid() => LocalCoordinateSystem?.IsValid() is true && LoadBearingObject?.IsValid() is true
																					&& LoadCase?.IsValid() is true
																					&& Polygon?.IsValid() is true
																					&& Multiplier != 0;

		#region SurfaceLoadProxy

		public class DeserializationProxy : CSModelObjectProxy<SurfaceLoad>
		{
			public enum SurfaceLoadType
			{
				Uniform,
				Linear
			}

			public SurfaceLoadType						Type				{ get; set; }

			public string								Name				{ get; set; }
			public CoordinateSystem						LocalCoordSys		{ get; set; }
			public LoadCase								LoadCase			{ get; set; }
			public Polygon								Polygon				{ get; set; }
			public ISurfaceLoadBearing					LoadBearingObject	{ get; set; }
			public eDirectionType						DirectionType		{ get; set; }
			public double								Multiplier			{ get; set; } = 1.0;

			// uniform
			public double								X					{ get; set; }
			public double								Y					{ get; set; }
			public double								Z					{ get; set; }

			// linear
			public Node									Point1				{ get; set; }
			public Node									Point2				{ get; set; }
			public Node									Point3				{ get; set; }
			public float								Load1				{ get; set; }
			public float								Load2				{ get; set; }
			public float								Load3				{ get; set; }
			public eAxis								LoadDirection		{ get; set; }
			public eLinearityDirection					Direction			{ get; set; }

			protected override SurfaceLoad DeserializeDerived()
			{
				// A user system is passed on only in UserCoordSys mode. For other modes the
				// constructor's DirectionType assignment builds the system, so a deserialized
				// LocalCoordSys is ignored.
				CoordinateSystem uCS = DirectionType == eDirectionType.UserCoordSys ? LocalCoordSys : null;

				switch (Type)
				{
					case SurfaceLoadType.Uniform:
						return new UniformSurfaceLoad(LoadBearingObject, LoadCase, InstanceGuid, OwnerGuid, uCS,
														X, Y, Z, DirectionType, Multiplier, Polygon, Name);
					case SurfaceLoadType.Linear:
						return new LinearSurfaceLoad(LoadBearingObject, LoadCase, Point1, Point2, Point3, InstanceGuid, OwnerGuid, uCS,
														Load1, Load2, Load3, LoadDirection, Direction, DirectionType, Multiplier, Polygon, Name);
					default:
						// An unknown Type value ends deserialization with an ApplicationException
						// instead of returning null.
						throw new ApplicationException("Not implemented surface load type: " + Type.ToString());
				}
			}

			/// <summary>
			/// LocalCoordSys is required here even for directions that later ignore it.
			/// </summary>
			protected override bool IsSetDerived => LocalCoordSys != null && LoadCase != null
													 && LoadBearingObject != null  && Polygon != null;
		}

		#endregion
	}

	public class UniformSurfaceLoad : SurfaceLoad
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }

		public UniformSurfaceLoad() : base() { }

		public UniformSurfaceLoad(ISurfaceLoadBearing loadBearer, LoadCase loadCase, double x = 0.0, double y = 0.0, double z = 0.0,
									eDirectionType directionType = eDirectionType.Global, double multiplier = 1.0, Polygon polygon = null,
									string name = "") : this()
		{
			LoadBearingObject		= loadBearer;
			LoadCase				= loadCase;
			X						= x;
			Y						= y;
			Z						= z;
			DirectionType			= directionType;
			Multiplier				= multiplier;
			Polygon					= polygon;
			Name					= name;
		}

		/// <summary>
		/// Chains to the public constructor, which assigns DirectionType before InstanceGuid and
		/// OwnerGuid are set, so a global XY system may be created with an empty owner. The check
		/// at the end then gives it ownerGuid. Only the plane of localCoordSys is copied, not the
		/// object itself.
		/// </summary>
		internal UniformSurfaceLoad(ISurfaceLoadBearing loadBearer, LoadCase loadCase, Guid instanceGuid, Guid ownerGuid,
									CoordinateSystem localCoordSys = null, double x = 0.0, double y = 0.0, double z = 0.0,
									eDirectionType directionType = eDirectionType.Global, double multiplier = 1.0,
									Polygon polygon = null, string name = "") : this(loadBearer, loadCase, x, y, z,
																					 directionType, multiplier, polygon, name)
		{
			InstanceGuid			= instanceGuid;
			OwnerGuid				= ownerGuid;

			if (localCoordSys != null)
				SetUserCoordinateSystem(localCoordSys.Value);

			if(LocalCoordinateSystem.OwnerGuid == Guid.Empty)
				LocalCoordinateSystem.SetOwnerGuid(ownerGuid, false);
		}

		public override bool IsValid() => base.IsValid() && (X != 0 || Y != 0 || Z != 0); // at least one component is necessary

		/// <summary>
		/// The cast makes the compiler bind the call to the serializer's SurfaceLoad overload, so
		/// base-type handling applies to this subclass.
		/// </summary>
		public override void Serialize(ISerializer serializer) => serializer.Serialize((SurfaceLoad)this);
	}
}
