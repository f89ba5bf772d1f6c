/*
 * Describes a support laid over a plate region: a Support, the Plate, a Polygon that must be that
 * plate's polygon, and a frame chosen by DirectionType. In Local mode the frame is the polygon's
 * own coordinate system; otherwise it is the private _plane, which setters fill by copying a
 * Value. The private constructor keeps a given frame object itself only when it is neither the
 * polygon's nor the plate's frame. Owner GUIDs are passed on to _plane alone.
 */
using System;
using System.Collections.Generic;
using DalraVan.CsMath;
using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using SerializationAtrributes = DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE")]
    public class SupportPlate : ModelObjectWithName, IPortionable, ILocalCoordinateSystem
    {
        #region PropertyBackingFields

        /// <summary>
        /// This frame is used in every mode except Local, and it is the only child that receives
        /// this support's owner GUID.
        /// </summary>
        private CoordinateSystem _plane = new CoordinateSystem();

        #endregion

        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_Name")]
        public override string Name { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_PlateID")]
        public Plate Plate { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_PolygonID")]
        public Polygon Polygon { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_MatrixID")]
        public CoordinateSystem LocalCoordinateSystem 
        {
            get
            {
                // Polygon is not null-checked here, so Local mode with no polygon fails with a
                // NullReferenceException.
                if (DirectionType == eDirectionType.Local) return Polygon.LocalCoordinateSystem;
                else return _plane;
            }
            set
            {
                // Copies into _plane even in Local mode, where the getter ignores _plane.
                _plane.Value = value.Value;
            }
        }  
        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_SupportID")]
        public Support Support { get; set; }
        [SerializationAtrributes.CustomSerializedName("SUPPORT_PLATE_DirType")]
        public eDirectionType DirectionType { get; set; }
        
        
        /// <summary>
        /// Serialization constructor
        /// </summary>
        public SupportPlate() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="support"></param>
        /// <param name="plate"></param>
        /// <param name="polygon"></param>
        /// <param name="plane"></param>
        public SupportPlate(Support support, Plate plate, Polygon polygon, Plane plane, eDirectionType directionType = eDirectionType.Global, string name = "")
        {
            Support = support;
            Plate = plate;
            Polygon = polygon;
            // Writes into _plane directly rather than through LocalCoordinateSystem, so the plane
            // is kept in _plane whatever directionType is given.
            _plane.Value = plane;
            DirectionType = directionType;
            Name = name;
        }

        /// <summary>
        /// Private contstuctor
        /// </summary>
        /// <param name="support"></param>
        /// <param name="plate"></param>
        /// <param name="polygon"></param>
        /// <param name="plane"></param>
        /// <param name="instanceGuid"></param>
        /// <param name="ownerGuid"></param>
        /// <param name="directionType"></param>
        /// <param name="name"></param>
        private SupportPlate(Support support, Plate plate, Polygon polygon, CoordinateSystem plane, Guid instanceGuid, Guid ownerGuid, eDirectionType directionType = eDirectionType.Global, string name = "") : this(support, plate, polygon, plane.Value, directionType, name)
        {
            // Runs after the chained constructor has copied plane.Value into the fresh _plane; a
            // null plane would already have failed there.
            InstanceGuid = instanceGuid;
            // When the given frame is the polygon's or the plate's, _plane stays a separate object
            // holding only a copy of its Value. Any other frame object replaces _plane as it is.
            SetOwnerGuid(ownerGuid, false);
            //check if its polygon or plate plane because plane is non-serializable
            if (plane != polygon?.LocalCoordinateSystem && plane != plate?.LocalCoordinateSystem)   _plane = plane;
        }

        /// <summary>
        /// Checks if object is valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // A support whose polygon is valid but belongs to a different plate still fails on the
            // final comparison.
            if (Support?.IsValid() ?? false)
                if (Polygon?.IsValid() ?? false)
                    if (Plate?.IsValid() ?? false)
                        return Plate?.Polygon == Polygon;
            return false;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            // Only _plane follows the new owner; Support, Plate and Polygon are not touched.
            ModelObject.SetOwnerGuidRecursive(ownerGuid, _plane, alreadyDone);
        }

        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name + " support type: " + Support?.Name + " on plate: {" + Plate?.ToString() +"} " + InstanceGuid.ToString();
        }
    }
}
