using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization;
using System;
using DalraVan.Constants;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Geometry;
using System.IO.Compression;
using SerializationAtt = DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural.Purlin
{
    /// <summary>
    /// PurlinJoint
    /// </summary>
    [SerializationAtt.CustomSerializedName("PURLINJOINT")]
    public class PurlinJoint : PurlinObjectBase
    {
        /// <summary>
        /// Type (EPurlinJointType)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_Type")]
        public EPurlinJointType EPurlinJointType { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Overlap" / "PurlinJoint_Sleeve" - Overlap value 1
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_OverlapValue1")]
        public float OverlapValue1 { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Overlap" / "PurlinJoint_Sleeve" - Overlap value 2
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_OverlapValue2")]
        public float OverlapValue2 { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Overlap" / "PurlinJoint_Sleeve" - Stiffness factor 1
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_StiffnessFactor_Overlap1")]
        public float StiffnessFactor_Overlap1 { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Overlap" / "PurlinJoint_Sleeve" - Stiffness factor 2
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_StiffnessFactor_Overlap2")]
        public float StiffnessFactor_Overlap2 { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Sleeve" only - Stiffness factor
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_StiffnessFactor_Sleeve")]
        public float StiffnessFactor_Sleeve { get; set; }

        /// <summary>
        /// Limit support of purlin joint
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_PurlinSupportZoneID")]
        public PurlinSupportZone PurlinSupportZone { get; set; }

        /// <summary>
        /// In case of "PurlinJoint_Sleeve" - sectionID
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_SleeveSectionID")]
        public Section SleeveSection { get; set; }

        /// <summary>
        /// Name (max. 32 char. can be set in front the End)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PURLINJOINT_Name")]
        public override string Name { get; set; } = "";
        #region constructors
        /// <summary>
        /// Parameterless constructor, used before the properties are set one by one.
        /// </summary>
        public PurlinJoint() : base()
        { }

        /// <summary>
        /// Stores every argument as given, with no checks; IsValid does the checking.
        /// </summary>
        public PurlinJoint(string name, EPurlinJointType ePurlinJointType, float overlapValue1, float overlapValue2, float stiffnessFactor_Overlap1, float stiffnessFactor_Overlap2, float stiffnessFactor_Sleeve, PurlinSupportZone purlinSupportZone, Section sleeveSection) : this()
        {
            Name = name;
            EPurlinJointType = ePurlinJointType;
            OverlapValue1 = overlapValue1;
            OverlapValue2 = overlapValue2;
            StiffnessFactor_Overlap1 = stiffnessFactor_Overlap1;
            StiffnessFactor_Overlap2 = stiffnessFactor_Overlap2;
            StiffnessFactor_Sleeve = stiffnessFactor_Sleeve;
            PurlinSupportZone = purlinSupportZone;
            SleeveSection = sleeveSection;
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
        /// Is Valid
        /// </summary>
        /// <returns></returns>
        public override bool IsValid() => 
            this.PurlinSupportZone != null &&
            this.PurlinSupportZone.IsValid() &&
            (this.EPurlinJointType != EPurlinJointType.PurlinJoint_Sleeve ||
            (this.SleeveSection != null && this.SleeveSection.IsValid())) &&
            !String.IsNullOrEmpty(this.Name) &&
            (this.EPurlinJointType == EPurlinJointType.PurlinJoint_Overlap || this.EPurlinJointType == EPurlinJointType.PurlinJoint_Sleeve)
            ;
    }
}
