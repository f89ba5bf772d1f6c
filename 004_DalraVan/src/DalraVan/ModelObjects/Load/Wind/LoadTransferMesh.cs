/*
 * Pairs a load case with a load-bearing surface, both held as eOwnedBy references and serialized
 * under the attribute names. It carries no values of its own.
 */
using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("LoadTransferMesh")]
	public class LoadTransferMesh : ModelObject
	{
		private readonly ModObjRef<LoadCase>					_loadCase;
		private readonly ModObjRef<ISurfaceLoadBearing>			_loadBearingObject;

		[CustomSerializedName("LOADTRANSFERMESH_LoadCaseID")]
		public LoadCase LoadCase
		{
			get => _loadCase;
			set => _loadCase.Set(value);
		}
		
		[CustomSerializedName("LOADTRANSFERMESH_SurfID")]
		public ISurfaceLoadBearing LoadBearingObject
		{
			// Uses Get because C# has no user-defined conversion to an interface type.
			get => _loadBearingObject.Get;
			set => _loadBearingObject.Set(value);
		}

		public LoadTransferMesh()
		{
			_loadCase			 		= new ModObjRef<LoadCase>(this, eReferenceType.eOwnedBy);
			_loadBearingObject 			= new ModObjRef<ISurfaceLoadBearing>(this, eReferenceType.eOwnedBy);
		}

		/// <summary>
		/// Valid only when both references are set and each reports itself valid.
		/// </summary>
		public override bool IsValid() => LoadCase?.IsValid() is true && LoadBearingObject?.IsValid() is true;

		public override void Serialize(ISerializer serializer) => serializer.Serialize(this);
	}
}
