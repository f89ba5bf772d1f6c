using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using System;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;
using DalraVan.ModelObjects.Geometry;
using System.IO.Compression;
using SerializationAtt = DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Purlin
{
    /// <summary>
    /// PurlinJointPlace
    /// </summary>
    [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE")]
    public class PurlinJointPlace : ModelObjectWithLayer
    {
        /// <summary>
        /// PurlinJointID
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_PurlinJointID1")]
        public PurlinObjectBase PurlinObject { get; set; }

        /// <summary>
        /// PurlinJointType
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_Type")]
        public EPurlinJointType Type { get; set; }

        /// <summary>
        /// Purlin Joint 2D PointID 1
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_PointID1")]
        public Node Point1 { get; set; }

        /// <summary>
        /// Purlin Joint 2D PointID 2
        /// <para>Required, if PurlinJointType == PurlinJoint_Overlap</para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_PointID2")]
        public Node Point2 { get; set; }

        /// <summary>
        /// Purlin Edge ID 1
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_PurlinEdgeID1")]
        public Line PurlinEdge1 { get; set; }

        /// <summary>
        /// Purlin Edge ID 2
        /// <para>Required, if PurlinJointType == PurlinJoint_Overlap</para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_PurlinEdgeID2")]
        public Line PurlinEdge2 { get; set; }

        /// <summary>
        /// Name (max. 32 char. can be set in front the End)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PLACE_Name")]
        public string Name { get; set; } = "";
        #region constructors
        /// <summary>
        /// Parameterless constructor, used before the properties are set one by one.
        /// </summary>
        public PurlinJointPlace() : base()
        { }

        /// <summary>
        /// The edges are taken from the beams. A null beam gives a null edge, and an edge that is
        /// not a Line makes the cast throw.
        /// </summary>
        public PurlinJointPlace(string name, PurlinObjectBase purlinObject, EPurlinJointType type, Node point1, Node point2, Beam beam1, Beam beam2) : this()
        {
            Name = name;
            PurlinObject = purlinObject;
            Type = type;
            Point1 = point1;
            Point2 = point2;
            PurlinEdge1 = (Line)beam1?.Edge;
            PurlinEdge2 = (Line)beam2?.Edge;
        }
        #endregion

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="serializer"></param>
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        /// <summary>
        /// The points and edges belong to the beams, so the layer is not passed on.
        /// </summary>
        protected override void SetLayerRecursiveDerived(ILayer layer, HashSet<ModelObjectWithLayer> alreadyDone)
        {
        }

        ///<summary>
        /// Checks if every required field is assigned.
        /// <para> It is </para>
        ///</summary>
        /// <returns> True if all references are assigned </returns>
        public override bool IsValid()
        {
            // These are the base fields required for every joint type.
            if (String.IsNullOrEmpty(Name) ||
                PurlinObject == null ||
                !PurlinObject.IsValid() ||
                Point1 == null ||
                !Point1.IsValid() ||
                PurlinEdge1 == null ||
                !PurlinEdge1.IsValid())
            {
                return false;
            }

            // Only Overlap and Support are accepted here; a Sleeve placement is rejected.
            if (Type != EPurlinJointType.PurlinJoint_Overlap && Type != EPurlinJointType.PurlinJoint_Support)
            {
                return false;
            }

            //If overlap joint, additionally check points 2 and Purlin edge 2
            if (Type == EPurlinJointType.PurlinJoint_Overlap)
            {
                // Overlap needs both the second point and the second edge.
                if (Point2 == null || PurlinEdge2 == null ||
                    (Point2 != null && PurlinEdge2 == null) ||
                    (Point2 == null && PurlinEdge2 != null))
                {
                    return false;
                }

                if (((Point2 != null && !Point2.IsValid()) ||
                    (PurlinEdge2 != null && !PurlinEdge2.IsValid()))
                    )
                {
                    return false;
                }
                // The two purlin edges must be parallel within a tolerance of 0.0001.
                if (!PurlinEdge1.IsParalell(PurlinEdge2.LineVector, 0.0001))//alligned beams
                {
                    return false;
                }
                // Both points must coincide; any distance above double.Epsilon rejects the joint.
                if( Point1.Value.Distance(Point2.Value) > double.Epsilon)//same points
                {
                    return false;
                }
                // Point2 must be an exact end node of edge 2.
                if (!PurlinEdge2.StartNode.Value.Equals(Point2.Value) && !PurlinEdge2.EndNode.Value.Equals(Point2.Value))//points are not overlapping
                {
                    return false;
                }
            }
            //overlap excluded
            if (!PurlinEdge1.StartNode.Value.Equals(Point1.Value) && !PurlinEdge1.EndNode.Value.Equals(Point1.Value))//points are not overlapping
            {
                return false;
            }

            return true;


        }
    }
}
