/*
 * Describes a structural plate as a Polygon with a material, an optional structural group, a
 * thickness and an average edge length. The CustomSerializedName attributes set the names each
 * property is written under. Its layer and local coordinate system are not stored on the plate.
 * They are read from and written to the polygon, so most members need Polygon to be set. Unlike
 * Link, its ModObjRef fields have no change callback, so reassigning a reference triggers no
 * recalculation.
 */
using NorroRex.Serialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections.Generic;
using static DalraVan.ModelObjects.General.ModelObject;
using Point3d = DalraVan.CsMath.Point3D;

namespace DalraVan.ModelObjects.Structural
{
    [CustomSerializedName("STRUCTURAL_PLATE")]
    public class Plate : ModelObjectWithLayer, IStructuralObject, ISurfaceLoadBearing, IName
    {
        #region properties
        //CS class IDs and property names
        /// <summary>
        /// SM@D Identifier
        /// </summary>
        [CustomSerializedName("STRUCTURAL_PLATE_Name")]
        public string Name { get; set; } = "";

        private ModObjRef<Polygon> _polygon;
        [CustomSerializedName("STRUCTURAL_PLATE_PolygonID")]
        public Polygon Polygon { get => _polygon; set => _polygon.Set(value); }
        /// <summary>
        /// Reads and writes go straight to Polygon, so using Layer before a polygon is set throws a
        /// NullReferenceException.
        /// </summary>
        public override ILayer Layer { get => Polygon.Layer; set => Polygon.SetLayer(value); }

        [CustomSerializedName("STRUCTURAL_PLATE_MatrixID")]
        public CoordinateSystem LocalCoordinateSystem { get => Polygon?.LocalCoordinateSystem; }

        private ModObjRef<Material.IMaterial> _material;
        [CustomSerializedName("STRUCTURAL_PLATE_MaterialID")]
        public Material.IMaterial Material { get => _material.Get; set => _material.Set(value); }

        private ModObjRef<StructuralGroup> _structuralGroup;
        [CustomSerializedName("STRUCTURAL_PLATE_GroupID")]
        public StructuralGroup StructuralGroup { get => _structuralGroup; set => _structuralGroup.Set(value); }

        [CustomSerializedName("STRUCTURAL_PLATE_Thickness")]
        public double Thickness { get; set; }
        [CustomSerializedName("STRUCTURAL_PLATE_AverageEdgeLength")]
        public double AverageEdgeLength { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public Plate() : base()
        {
            _polygon = new ModObjRef<Polygon>(this, eReferenceType.eNotSet);
            _material = new ModObjRef<IMaterial>(this, eReferenceType.eNotSet);
            _structuralGroup = new ModObjRef<StructuralGroup>(this, eReferenceType.eNotSet);
        }

        /// <summary>
        /// Constructor for User object usage
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="material"></param>
        /// <param name="thickness"></param>
        /// <param name="averageEdgeLength"></param>
        /// <param name="name"></param>
        public Plate(Polygon polygon, IMaterial material, double thickness, double averageEdgeLength, string name = "") : this()
        {
            Polygon = polygon;
            Material = material;
            Thickness = thickness;
            AverageEdgeLength = averageEdgeLength;
            Name = name;
        }


        /// <summary>
        /// Internal constructor for deserialization
        /// </summary>
        /// <param name="name"></param>
        /// <param name="polygon"></param>
        /// <param name="material"></param>
        /// <param name="thickness"></param>
        /// <param name="averageEdgeLength"></param>
        /// <param name="instanceGuid"></param>
        /// <param name="ownerGuid"></param>
        private Plate(Polygon polygon, IMaterial material, double thickness, double averageEdgeLength, Guid instanceGuid, Guid ownerGuid, string name) : this(polygon, material, thickness, averageEdgeLength, name)
        {
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }
        #endregion

        #region methods

        /// <summary>
        /// Every point gets the same plane, copied from the polygon's frame. If there is no frame
        /// it returns GlobalXY and false.
        /// </summary>
        public bool GetLocalCoordinateSystemAtPoint(out Plane lcs, Point3d point)
        {
            if (LocalCoordinateSystem != null)
            {
                Plane csPlane = LocalCoordinateSystem.Value;
                lcs = new Plane(csPlane.O, csPlane.X, csPlane.Y);
                return true;
            }
            else
            {
                lcs = Plane.GlobalXY;
                return false;
            }
        }

        /// <summary>
        /// Delegates to the polygon with only the point; Polygon must be non-null.
        /// </summary>
        public IEdge GetReferenceEdgeAtPoint(Point3d point, double tolerance = 0)
        {
            return Polygon.GetEdgeAtPoint(point);
        }

        public bool IsReferenceEdge(IEdge edge)
        {
            // A missing polygon means no edge belongs to the plate.
            return Polygon?.IsEdge(edge) ?? false;
        }

        /// <summary>
        /// Requires base validity, a valid polygon and material, and strictly positive thickness
        /// and average edge length; for example a thickness of 0 makes the plate invalid.
        /// </summary>
        public override bool IsValid()
        {
            if (base.IsValid())
            {
                if (Polygon?.IsValid() ?? false)
                {
                    if (Material?.IsValid() ?? false)
                    {
                        if (Thickness > 0)
                        {
                            return AverageEdgeLength > 0;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        /// <summary>
        /// Only the polygon receives the owner guid; material and group are shared objects and are
        /// left unchanged, and the base version is not called.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            SetOwnerGuidRecursive(ownerGuid, Polygon, alreadyDone);
        }

        /// <summary>
        /// Matches the Layer property, which is stored on the polygon.
        /// </summary>
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
            SetLayerRecursive(layer, Polygon, alreadyDone);
        }
        public override string ToString()
        {
            return $"Plate with thickness: {Thickness.ToString(Constants.Values.NumericFormat)} on polygon: {Polygon?.ToString()} guid: {InstanceGuid.ToString()}" ;
        }
    }
}
