/*
 * Describes a surface, given by a polygon, that passes load to beams, where the beams are either
 * chosen by plane or listed explicitly. BeamDefType and the beam list keep each other in step:
 * adding a beam switches the type to BySelection, and setting ByPlane empties the list. Validity
 * and the local coordinate system both come from the polygon.
 */
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalraVan.ModelObjects.Load
{
	[CustomSerializedName("LOADTRANSFERSURFACE")]
	public class LoadTransferSurface : ModelObjectWithName, ISurfaceLoadBearing, ILocalCoordinateSystem
	{
		[CustomSerializedName("LOADTRANSSURF_Name")]
		public override string Name { get; set; }

		private readonly ModObjRef<Polygon> _polygon = null;

		[CustomSerializedName("LOADTRANSSURF_PolygonID")]
		public Polygon Polygon
		{
			// Reads and writes through the reference held in _polygon, which every constructor
			// creates through this().
			get => (Polygon)_polygon; set => _polygon.Set(value);
		}

		private readonly ModObjRefList<Beam> _beams = null;
		[CustomSerializedName("LOADTRANSSURF_BeamIDs")]
		public IList<Beam> Beams => _beams;

		private eBeamDefType _beamDefType = eBeamDefType.ByPlane;

		[CustomSerializedName("LOADTRANSSURF_BeamDefType")]
		public eBeamDefType BeamDefType
		{
			get => _beamDefType;
			set
			{
				_beamDefType = value;
				// The beam handler reacts only to Add actions, so clearing here does not switch
				// the type back to BySelection.
				if (value == eBeamDefType.ByPlane) { Beams.Clear(); }
			}
		}

		[CustomSerializedName("LOADTRANSSURF_DistribMethod")]
		public eDistMethod DistributionMethod { get; set; } = eDistMethod.DisMethodUniform;

		[CustomSerializedName("LOADTRANSSURF_DisMethodParam")]
		public DistMethodOptions DistMethodFlags { get => DistMethodOptions.eLTSDistmethodAll; }

		[CustomSerializedName("LOADTRANSSURF_LoadEccZ")]
		public double LoadEccZ { get; set; }

		public LoadTransferSurface()
		{
			_polygon = new ModObjRef<Polygon>(this, eReferenceType.eNotSet);
			_beams = new ModObjRefList<Beam>(this, eReferenceType.eNotSet, 0, null);
			_beams.CollectionChanged += HandleBeamsAdded;
		}

		public LoadTransferSurface(Polygon polygon,
			IList<Beam> beams = null,
			string name = "",
			eBeamDefType beamDefType = eBeamDefType.ByPlane,
			eDistMethod distMethod = eDistMethod.DisMethodUniform,
			double loadEccZ = 0.0) : this()
		{
			Polygon = polygon;
			// Beams are added before BeamDefType is applied, so each Add first sets BySelection
			// and then the beamDefType argument wins; with the default ByPlane the given beams are
			// cleared again.
			if (beams != null) { foreach (var b in beams) { Beams.Add(b); } }
			BeamDefType = beamDefType;
			DistributionMethod = distMethod;
			Name = name;
			LoadEccZ = loadEccZ;
		}

		private LoadTransferSurface(Polygon polygon, Guid instanceGuid, Guid ownerGuid,
			IList<Beam> beams = null,
			eBeamDefType beamDefType = eBeamDefType.ByPlane,
			eDistMethod distMethod = eDistMethod.DisMethodUniform,
			double loadEccZ = 0.0,
			string name = "")
			: this(polygon, beams, name, beamDefType, distMethod, loadEccZ)
		{
			// Guids are set after the chained constructor has filled in everything else.
			InstanceGuid = instanceGuid;
			OwnerGuid = ownerGuid;
		}

		private void HandleBeamsAdded(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add) { BeamDefType = eBeamDefType.BySelection; }
		}

		public override bool IsValid()
		{
			// False when no polygon is set.
			return Polygon?.IsValid() ?? false;
		}

		public override void Serialize(ISerializer serializer)
		{
			serializer.Serialize(this);
		}

		/// <summary>
		/// Null when no polygon is set.
		/// </summary>
		public CoordinateSystem LocalCoordinateSystem => Polygon?.LocalCoordinateSystem;
	}
}
