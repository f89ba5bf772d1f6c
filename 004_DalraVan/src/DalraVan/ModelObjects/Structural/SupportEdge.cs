/*
 * Describes a support placed along an edge of a structural object: which Support applies, on which
 * IEdge, with an eccentricity type, Y/Z offsets and a direction type. DirectionType decides where
 * the local frame comes from. In Local mode, LocalCoordinateSystem and the Plane view over it both
 * resolve to the edge's own coordinate system; in any other mode they resolve to the private
 * _CSMatrix. IsValid chains null-safe validity checks of the parts and then requires the edge to
 * be a reference edge of the structural object, or the object to be a Plate. An owner GUID is
 * passed on to _CSMatrix only.
 */
using DalraVan.CsMath;
using NorroRex.Serialization;
using System;
using System.Collections.Generic;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using SerializationAtrributes = DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE")]
    public class SupportEdge : ModelObjectWithName, IPortionable, ILocalCoordinateSystem
    {
        #region PropertyBackingFields

        /// <summary>
        /// The frame is created up front so the setter and the public constructors always have an
        /// object to copy a Value into; only the private constructor swaps in another instance.
        /// </summary>
        private CoordinateSystem _CSMatrix = new CoordinateSystem();

        #endregion

        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_Name")]
        public override string Name { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_MatrixID")]
        public CoordinateSystem LocalCoordinateSystem
        {
            get
            {
                // In Local mode the frame comes from the edge and _CSMatrix is ignored, so this
                // getter gives null if Edge is null while DirectionType is Local.
                if (DirectionType == eDirectionType.Local) return Edge?.LocalCoordinateSystem;
                return _CSMatrix;
            }
            set
            {
                // Copies the plane into the existing _CSMatrix instead of keeping the given
                // object, so the caller's frame is not shared, and a null value fails on the
                // dereference. In Local mode the copy still lands in _CSMatrix, while the getter
                // keeps returning the edge's frame.
                _CSMatrix.Value = value.Value;
            }
        }

        /// <summary>
        /// Plane view over LocalCoordinateSystem. In Local mode both get and set go through to the
        /// edge's frame, so setting it changes the edge's frame rather than _CSMatrix.
        /// </summary>
        public Plane CoordinateSystem
        {
            get { return LocalCoordinateSystem.Value; }
            set { LocalCoordinateSystem.Value = value; }
        }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_SupportID")]
        public Support Support { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_EdgeID")]
        public IEdge Edge { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_EccType")]
        public eEccType EccType { get; set; } = eEccType.EccType_C;
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_EccY")]
        public double EccY { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_EccZ")]
        public double EccZ { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_StructuralID")]
        public IStructuralObject StructuralObject { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_EDGE_DirType")]
        public eDirectionType DirectionType { get; set; }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        public SupportEdge() { }

        /// <summary>
        /// Check if object is valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Each part must be non-null and valid, with a null turning into false through ??
            // false. Because LocalCoordinateSystem follows the edge in Local mode, a missing edge
            // there already fails at the frame check.
            if (Support?.IsValid() ?? false)
                if (LocalCoordinateSystem?.IsValid() ?? false)
                    if (Edge?.IsValid() ?? false)
                        if (StructuralObject?.IsValid() ?? false)
                            return StructuralObject.IsReferenceEdge(Edge) ||
                                   StructuralObject is Plate; //support can in plane
            return false;
        }

        /// <summary>
        /// Proxy contstuctor
        /// </summary>
        /// <param name="localCoordinateSystem"></param>
        /// <param name="support"></param>
        /// <param name="edge"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="structuralObject"></param>
        /// <param name="directionType"></param>
        /// <param name="name"></param>
        /// <param name="instanceGuid"></param>
        /// <param name="ownerGuid"></param>
        private SupportEdge(CoordinateSystem localCoordinateSystem, Support support, IEdge edge, eEccType eccType,
            double eccY, double eccZ, IStructuralObject structuralObject, eDirectionType directionType, string name,
            Guid instanceGuid, Guid ownerGuid)
        {
            // Takes the given frame object itself, replacing the instance from the field
            // initializer, whereas the LocalCoordinateSystem setter copies only its Value.
            _CSMatrix = localCoordinateSystem;
            Support = support;
            Edge = edge;
            EccType = eccType;
            EccY = eccY;
            EccZ = eccZ;
            StructuralObject = structuralObject;
            DirectionType = directionType;
            Name = name;

            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="structuralMember"></param>
        /// <param name="edge"></param>
        /// <param name="support"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="directionType"></param>
        public SupportEdge(string name, IStructuralObject structuralMember, IEdge edge,
            Support support, Plane coordinateSystem, eEccType eccType,
            double eccY, double eccZ, eDirectionType directionType)
        {
            Name = name;
            StructuralObject = structuralMember;
            Edge = edge;
            Support = support;
            // DirectionType still holds its default here, so the plane goes into _CSMatrix unless
            // that default is Local. Setting DirectionType first would send the plane of a Local
            // support into the edge's frame instead.
            CoordinateSystem = coordinateSystem;
            EccType = eccType;
            EccY = eccY;
            EccZ = eccZ;
            DirectionType = directionType;
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="structuralMember"></param>
        /// <param name="edge"></param>
        /// <param name="support"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="eccType"></param>
        /// <param name="eccY"></param>
        /// <param name="eccZ"></param>
        /// <param name="directionType"></param>
        /// <param name="ownerGuid"></param>
        public SupportEdge(string name, IStructuralObject structuralMember, IEdge edge, 
            Support support, Plane coordinateSystem, eEccType eccType,
            double eccY, double eccZ, eDirectionType directionType, Guid ownerGuid) :
            this(name, structuralMember, edge, support, coordinateSystem, eccType, eccY, eccZ, directionType)
        {
            // The frame was created inside this support, so it is given the same owner GUID.
            OwnerGuid = ownerGuid;
            _CSMatrix.SetOwnerGuid(ownerGuid, false);
        }
        

        public override string ToString()
        {
            // Support and Edge may be null and then add nothing; a null Name also concatenates as
            // an empty string.
            return Name + " support type: " + Support?.Name + " on edge: {" + Edge?.ToString() + "} " + InstanceGuid.ToString();
        }
        
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            // Only the owned frame follows the new owner; Support, Edge and StructuralObject are
            // not touched, and alreadyDone is handed on.
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _CSMatrix, alreadyDone);
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
