using NorroRex.Serialization;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Material
{
    /// <summary>
    /// Concrete material. The saved keys of the strain limits are offset by one from the property
    /// names: EpsC1 is saved under CONCRETE_EpsC0, and EpsCu3 under CONCRETE_EpsCu2. Keep the keys
    /// as they are so existing files still load.
    /// </summary>
    [CustomSerializedName("CONCRETE")]
    public class Concrete : DalraVan.ModelObjects.General.ModelObject, IMaterial
    {

        /// <summary>
        /// Saved under its own key. It is empty unless set.
        /// </summary>
        [CustomSerializedName("CONCRETE_ExportName")]
        public string ExportName { get; set; } = "";

        #region Constructors
        public Concrete()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Has no initializer, so it starts as null until assigned.
        /// </summary>
        [CustomSerializedName("CONCRETE_Name")]
        public string Name { get; set; }
        /// <summary>Young's elasticity modulus [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("CONCRETE_Elasticity")]
        public double Elasticity { get; set; }
        /// <summary>Elastic safety factor gamma.cE [-]</summary>
        [CustomSerializedName("CONCRETE_GammacE")]
        public double GammacE { get; set; }
        /// <summary>Characteristic value of concrete compressive strength at 28 days [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("CONCRETE_Fck")]
        public double Fck { get; set; }
        /// <summary>Characteristic value of concrete tensile strength [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("CONCRETE_Fctk")]
        public double Fctk { get; set; }
        /// <summary>Final creep coefficient</summary>
        [CustomSerializedName("CONCRETE_Creep")]
        public double FinalCreep { get; set; }
        /// <summary>Poisson's ratio</summary>
        [CustomSerializedName("CONCRETE_Poisson")]
        public double Poisson { get; set; }
        /// <summary>Coefficient of thermal expansion [1/Celsius]</summary>
        [CustomSerializedUnit(Unit.one_Over_Celsius)]
        [CustomSerializedName("CONCRETE_Thermal")]
        public double Thermal { get; set; }
        /// <summary>Density [kg/m3]</summary>
        [CustomSerializedUnit(Unit.kg_Over_m3)]
        [CustomSerializedName("CONCRETE_Gravity")]
        public double Density { get; set; }
        /// <summary>Concrete material model type</summary>
        [CustomSerializedName("CONCRETE_ModelType")]
        public ConcreteMaterialModelType ModelType { get; set; }
        /// <summary>Specification for concrete material model type EpsC1 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsC0")]
        public double EpsC1 { get; set; }
        /// <summary>Specification for concrete material model type EpsCu1 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsCu0")]
        public double EpsCu1 { get; set; }
        /// <summary>Specification for concrete material model type EpsC2 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsC1")]
        public double EpsC2 { get; set; }
        /// <summary>Specification for concrete material model type EpsCu2 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsCu1")]
        public double EpsCu2 { get; set; }
        /// <summary>Specification for concrete material model type EpsC3 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsC2")]
        public double EpsC3 { get; set; }
        /// <summary>Specification for concrete material model type EpsCu3 [‰]</summary>
        [CustomSerializedUnit(Unit.one_over_thousand)]
        [CustomSerializedName("CONCRETE_EpsCu2")]
        public double EpsCu3 { get; set; }

        /// <summary>Specification for concrete material model type eta [-]</summary>
        [CustomSerializedName("CONCRETE_Eta")]
        public double Eta { get; set; }

        /// <summary>Specification for concrete material model type exponential [-]</summary>
        [CustomSerializedName("CONCRETE_Exp")]
        public double Exponent { get; set; }

        #endregion

        #region Logic
        /// <summary>
        /// Only the name and the two strengths are checked. Elasticity, the strain limits, Eta and
        /// Exponent may be zero and still pass.
        /// </summary>
        public override bool IsValid()
        {
            return Name != "" && Fck > 0 && Fctk > 0;
        }
        #endregion

        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION
        public override string ToString()
        {
            // Returns the name alone, which is null when it was never set.
            return Name;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        #region DeserializationProxy
        /// <summary>
        /// Declares no members. Rebuilding is left entirely to the generic CSModelObjectPOCProxy
        /// base.
        /// </summary>
        public class DeserializationProxy : CSModelObjectPOCProxy<Concrete>
        {

        }
        #endregion

        #endregion
    }
}
