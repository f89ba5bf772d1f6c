using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;
using System.IO.Compression;
using SerializationAtt = DalraVan.Serialization.SerializationAtrributes;
using SerializationDesc = DalraVan.Serialization.Desc;

namespace DalraVan.ModelObjects.Structural.Purlin
{
    /// <summary>
    /// PurlinLine
    /// </summary>
    [SerializationAtt.CustomSerializedName("PURLINLINE")]
    public class PurlinLine : ModelObjectWithName
    {
        #region Common Parameters

        /// <summary>
        /// Purlin line type of cladding EPurlinLine_TypeOfCladding
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_TypeOfCladding")]
        public EPurlinLine_TypeOfCladding TypeOfCladding { get; set; }
        #endregion


        #region ContinuousLateralRestraints

        /// <summary>
        /// Consider contiuous lateral restrain of purlin - The shear filed
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Consider_ShearField")]
        public bool Consider_ShearField { get; set; }

        /// <summary>
        /// Perform calculation with the stiffness according to item "ID" in the trapezoidal stiffness catalogue (default value: 1)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_ShearField_TrapezoidalSheet_StiffnessID")]
        public int ShearField_TrapezoidalSheet_StiffnessID { get; set; }

        /// <summary>
        /// Perform calculation with a given shear stiffness value (default value: 500 kN/m)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_ShearField_TrapezoidalSheet_StiffnessValue")]
        [SerializationAtt.CustomSerializedUnit(SerializationDesc.Unit.kN_over_m)]
        public double ShearField_TrapezoidalSheet_StiffnessValue { get; set; } = 500;

        /// <summary>
        /// Effective width between the purlins in the direction perpendicular to the WarpingLength for one purlin (Spacing is set by default, but possible to change)
        /// <para>CAUTION! The value can be set in the cladding model greater than the line-to-line spacing,
        /// in case of smaller values the input causes an error message in the checking!</para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_ShearField_TrapezoidalSheet_EffectiveWidth")]
        public double ShearField_TrapezoidalSheet_EffectiveWidth { get; set; }

        /// <summary>
        /// In case of Sandwich panel only: shear stiffness value for calculation (default value: 500 kN/m)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_ShearField_SandwichPanel_StiffnessValue")]
        [SerializationAtt.CustomSerializedUnit(SerializationDesc.Unit.kN)]
        public double ShearField_SandwichPanel_StiffnessValue { get; set; } = 500;
        #endregion


        #region RotationallyRestrainedSystem
        /// <summary>
        /// Consider rotationally restrain of purlin
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Consider_RotStiff")]
        public bool Consider_RotStiff { get; set; }

        /// <summary>
        /// Consider rotational stiffness due to sheeting
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Consider_RotStiff_Sheeting")]
        public bool Consider_RotStiff_Sheeting { get; set; }
        /// <summary>
        /// Rotational stiffness value due to sheeting (Considering: Ieff, k and the distance of purlins)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting")]
        public double RotStiff_Sheeting { get; set; }

        /// <summary>
        /// Rotational stiffness value calculated by Purlin module according to AISI: PurlinLine_RotStiff_Sheeting
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting_AutoCalc")]
        public bool RotStiff_Sheeting_AutoCalc { get; }

        /// <summary>
        /// Ieff resisting for evaluating elastic rotational stiffness
        /// <para>Alternatively, for evaluating the elastic rotational stiffness the moment of inertia can be
        /// determined according to the AISI and AS/NZS regulations.</para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting_Ieff")]
        public double RotStiff_Sheeting_Ieff { get; set; }

        /// <summary>
        /// stability coefficient for evaluating elastic rotational stiffness
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting_k")]
        public int RotStiff_Sheeting_k { get; set; }

        /// <summary>
        /// Spacing of purlins for evaluting elastic rotational stiffness
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting_SpacingOfPurlins")]
        public double RotStiff_Sheeting_SpacingOfPurlins { get; set; }

        /// <summary>
        /// Sheeting mateiral Young's modulus
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Sheeting_Elasticity")]
        public double RotStiff_Sheeting_Elasticity { get; set; }

        /// <summary>
        /// Consider rotational stiffness due to section
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Consider_RotStiff_Section")]
        public bool Consider_RotStiff_Section { get; set; }
        /// <summary>
        /// Rotational stiffness value of section at web contact
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Section_WebContact")]
        public double RotStiff_Section_WebContact { get; set; }

        /// <summary>
        /// Rotational stiffness value of section at edge contact
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Section_EdgeContact")]
        public double RotStiff_Section_EdgeContact { get; set; }

        /// <summary>
        /// calculate rotational stiffness value of section based on the input data (till now external module)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Section_AutoCalc")]
        public bool RotStiff_Section_AutoCalc { get; } = true;

        /// <summary>
        /// Position of fastener for calculation of rotational stiffness of section (till now external module)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Section_PosOfFastener")]
        public double RotStiff_Section_PosOfFastener { get; set; } = 20.0;

        /// <summary>
        /// Consider rotational stiffness due to connection at seam
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Consider_RotStiff_Connection")]
        public bool Consider_RotStiff_Connection { get; set; }

        /// <summary>
        /// Rotational stiffness value calculated by AISI code
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_AutoCalc")]
        public bool RotStiff_Connection_AutoCalc { get; }

        /// <summary>
        /// External Steel armour
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_ExternalSteelArmour")]
        public EPurlinLine_TypeOfCladding RotStiff_Connection_ExternalSteelArmour { get; set; }

        /// <summary>
        /// Required compression load of fastener in kN
        /// <para>AISI until 2016: 1.37 kN  </para>
        /// <para>AISI since 2020: 5.1 kN  </para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_CompressionLoad")]
        public double RotStiff_Connection_CompressionLoad { get; set; } = 1.37;//KN

        /// <summary>
        /// Required tension load of fastener in kN
        /// <para>AISI until 2016: 0.35 kN  </para>
        /// <para>AISI since 2020: 1.7 kN  </para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_TensionLoad")]
        public double RotStiff_Connection_TensionLoad { get; set; } = 0.35;//KN

        /// <summary>
        /// Number of fasteners on which connection stiffness is based
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_NumbOfFastener")]
        public int RotStiff_Connection_NumbOfFastener { get; set; } = 5;

        /// <summary>
        /// Filling Material
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_FillingMaterial")]
        public EPurlinLine_RotStiff_Connection_FillingMaterial RotStiff_Connection_FillingMaterial { get; set; } = EPurlinLine_RotStiff_Connection_FillingMaterial.FillingMaterial_MineralWool;

        /// <summary>
        /// Filling Material Young's Modulus (N/mmm2), 
        /// <para>In case of mineral wool, the Young's Modulus depends on the wind load support, if the System is based on support, there is no 
        /// need to check any damage.</para>
        /// <para>For steel glass wool, the Young's Modulus can be smaller due to the heat.</para>
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_RotStiff_Connection_FillingYoungModulus")]
        public double RotStiff_Connection_FillingYoungModulus { get; set; } = 2.0;
        #endregion

        /// <summary>
        /// Name (max. 32 char. can be set in front the End)
        /// </summary>
        [SerializationAtt.CustomSerializedName("PurlinLine_Name")]
        public override string Name { get; set; } = "";

        #region constructors
        /// <summary>
        /// Parameterless constructor; properties keep their declared defaults, such as 500 for both
        /// shear stiffnesses and 5 fasteners.
        /// </summary>
        public PurlinLine(): base()
        { }

        /// <summary>
        /// The getter-only AutoCalc flags cannot be passed in, so this constructor leaves them at
        /// their fixed values.
        /// </summary>
        public PurlinLine(string name, EPurlinLine_TypeOfCladding typeOfCladding, 
            bool consider_ShearField, int shearField_TrapezoidalSheet_StiffnessID, double shearField_TrapezoidalSheet_StiffnessValue, double shearField_TrapezoidalSheet_EffectiveWidth, double shearField_SandwichPanel_StiffnessValue,
            bool consider_RotStiff,
            bool consider_RotStiff_Sheeting, double rotStiff_Sheeting, double rotStiff_Sheeting_Ieff, int rotStiff_Sheeting_k, double rotStiff_Sheeting_SpacingOfPurlins, double rotStiff_Sheeting_Elasticity,
            bool consider_RotStiff_Section, double rotStiff_Section_WebContact, double rotStiff_Section_EdgeContact, double rotStiff_Section_PosOfFastener,
            bool consider_RotStiff_Connection,  double rotStiff_Connection_CompressionLoad, double rotStiff_Connection_TensionLoad, int rotStiff_Connection_NumbOfFastener, EPurlinLine_TypeOfCladding rotStiff_Connection_ExternalSteelArmour, EPurlinLine_RotStiff_Connection_FillingMaterial rotStiff_Connection_FillingMaterial, double rotStiff_Connection_FillingYoungModulus
            ) : this()
        {
            // Assigns every argument as given, replacing the declared defaults.
            Name = name;
            TypeOfCladding = typeOfCladding; 
            Consider_ShearField = consider_ShearField;
            ShearField_TrapezoidalSheet_StiffnessID = shearField_TrapezoidalSheet_StiffnessID;
            ShearField_TrapezoidalSheet_StiffnessValue = shearField_TrapezoidalSheet_StiffnessValue;
            ShearField_TrapezoidalSheet_EffectiveWidth = shearField_TrapezoidalSheet_EffectiveWidth;
            ShearField_SandwichPanel_StiffnessValue = shearField_SandwichPanel_StiffnessValue;
            Consider_RotStiff = consider_RotStiff;
            Consider_RotStiff_Sheeting = consider_RotStiff_Sheeting;
            RotStiff_Sheeting = rotStiff_Sheeting;
            RotStiff_Sheeting_Ieff = rotStiff_Sheeting_Ieff;
            RotStiff_Sheeting_k = rotStiff_Sheeting_k;
            RotStiff_Sheeting_SpacingOfPurlins = rotStiff_Sheeting_SpacingOfPurlins;
            RotStiff_Sheeting_Elasticity = rotStiff_Sheeting_Elasticity;
            Consider_RotStiff_Section = consider_RotStiff_Section;
            RotStiff_Section_WebContact = rotStiff_Section_WebContact;
            RotStiff_Section_EdgeContact = rotStiff_Section_EdgeContact;
            RotStiff_Section_PosOfFastener = rotStiff_Section_PosOfFastener;
            Consider_RotStiff_Connection = consider_RotStiff_Connection;
            RotStiff_Connection_CompressionLoad = rotStiff_Connection_CompressionLoad;
            RotStiff_Connection_TensionLoad = rotStiff_Connection_TensionLoad;
            RotStiff_Connection_NumbOfFastener = rotStiff_Connection_NumbOfFastener;
            RotStiff_Connection_ExternalSteelArmour = rotStiff_Connection_ExternalSteelArmour;
            RotStiff_Connection_FillingMaterial = rotStiff_Connection_FillingMaterial;
            RotStiff_Connection_FillingYoungModulus = rotStiff_Connection_FillingYoungModulus;
        }
        #endregion

        ///<summary>
        /// Checks if every required field is assigned.
        /// <para> It is </para>
        ///</summary>
        /// <returns> True if all references are assigned </returns>
        public override bool IsValid()
        {
            // The stiffness values are checked only when the shear field is considered, and only
            // the value that matches the cladding type. With any other cladding type the line
            // always passes.
            if (Consider_ShearField)
            {
                // A zero or negative stiffness is rejected.
                if (TypeOfCladding == EPurlinLine_TypeOfCladding.TrapezoidalSheet && ShearField_TrapezoidalSheet_StiffnessValue <= 0)
                {
                    return false;
                }
                if (TypeOfCladding == EPurlinLine_TypeOfCladding.SandwichPanel && ShearField_SandwichPanel_StiffnessValue <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="serializer"></param>
        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
    }
}
