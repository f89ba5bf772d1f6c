/*
 * Describes a coated steel material as a model object: elastic and thermal values, density,
 * nominal yield and tensile strength and a coating thickness, each property tagged with the name
 * and, for most, the unit under which it is serialized. An object is built empty, through the
 * value constructor, or through the private full constructor, which also sets ExportName and the
 * two guids. IsValid demands a name and strictly positive numbers, and ToString gives a short
 * label with the yield stress.
 */
using NorroRex.Serialization;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using System;
using System.Collections.Generic;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Material
{
    [CustomSerializedName("COATED_STEEL")]
    public class CoatedSteel : DalraVan.ModelObjects.General.ModelObject, ISteel
    {
        /// <summary>Young's modulus of elasticity [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("COATED_STEEL_Elasticity")]
        public double Elasticity { get; set; }
        /// <summary>Poisson's ratio</summary>
        [CustomSerializedName("COATED_STEEL_Poisson")]
        public double Poisson { get; set; }
        /// <summary>Coefficient of thermal expansion [1/Celsius]</summary>
        [CustomSerializedUnit(Unit.one_Over_Celsius)]
        [CustomSerializedName("COATED_STEEL_Thermal")]
        public double Thermal { get; set; }
        /// <summary>Coefficient of thermal expansion in fire [1/Celsius]</summary>
        [CustomSerializedUnit(Unit.one_Over_Celsius)]
        [CustomSerializedName("COATED_STEEL_ThermalFi")]
        public double ThermalFire { get; set; } = 14e-6;

        /// <summary>Density [kg/m3]</summary>
        [CustomSerializedUnit(Unit.kg_Over_m3)]
        [CustomSerializedName("COATED_STEEL_Gravity")]
        public double Density { get; set; }
        /// <summary>Nominal value of yield stress [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("COATED_STEEL_Fyb")]
        public double Fyb { get; set; }
        /// <summary>
        /// Read-only alias, so code that reads Fy gets the nominal yield stress Fyb; it carries no
        /// serialized name of its own.
        /// </summary>
        public double Fy => Fyb;
        /// <summary>Nominal value of tensile strength [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("COATED_STEEL_Fu")]
        public double Fu { get; set; }


        [CustomSerializedName("COATED_STEEL_Name")]
        public string Name { get; set; } = "";


        /// <summary> Coating thichness [mm] </summary>
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("COATED_STEEL_CoatingThickness")]
        public double CoatingThickness { get; set; }


        /// <summary>
        /// The setter is private, and inside this class only the full constructor gives it a value;
        /// the other constructors leave it empty.
        /// </summary>
        [CustomSerializedName("COATED_STEEL_ExportName")]
        public string ExportName { get; private set; } = "";



        #region Constructors
        /// <summary>
        /// Leaves every number at zero except ThermalFire, which keeps its 14e-6 default, and Name
        /// empty, so the new object fails IsValid until it is filled in.
        /// </summary>
        public CoatedSteel()
        {
        }
        #endregion




        #region Logic

        public override bool IsValid()
        {

            // A null Name passes the first test, since null differs from string.Empty; every
            // number must be strictly greater than zero, so zero, a negative value or NaN makes
            // the material invalid.
            return Name != string.Empty &&
                Elasticity > 0 &&
                Poisson > 0 &&
                Thermal > 0 &&
                ThermalFire > 0 &&
                Density > 0 &&
                Fyb > 0 &&
                Fu > 0 &&
                CoatingThickness > 0;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion


        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION

        /// <summary>
        /// Has no body because none of this class's properties is a model object, so there is
        /// nothing below it to pass the owner guid to.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<General.ModelObject> alreadyDone)
        {

        }

        public override string ToString()
        {
            // Example: Name "A" with Fyb 235 gives "A Fy=235 N/mm2"; the number is formatted in
            // the current culture, so its decimal separator may be a comma.
            return Name + " Fy=" + Fyb.ToString() + " N/mm2";
        }
        #endregion


        /// <summary>
        /// Copies each argument into its property unchanged and unchecked; ExportName stays empty.
        /// </summary>
        public CoatedSteel(string name,
            double elasticity, double poisson,
            double thermal, double thermalFi, double density,
            double fyb, double fu,
            double coatingThickness)
        {
            this.Name = name;
            this.Elasticity = elasticity;
            this.Poisson = poisson;
            this.Thermal = thermal;
            this.ThermalFire = thermalFi;
            this.Density = density;
            this.Fyb = fyb;
            this.Fu = fu;
            this.CoatingThickness = coatingThickness;
        }


        #region Full constructor
        /// <summary>
        /// Chains to the value constructor first, then sets ExportName and the instance and owner
        /// guids, which the value constructor leaves alone.
        /// </summary>
        private CoatedSteel(string name,
            double elasticity, double poisson,
            double thermal, double thermalFi, double density,
            double fyb, double fu,
            double coatingThickness,
            string exportName,
            Guid instGuid, Guid ownerGuid)
            : this(name, elasticity, poisson,
                  thermal, thermalFi, density,
                  fyb, fu,
                  coatingThickness)
        {
            this.ExportName = exportName;
            this.InstanceGuid = instGuid;
            this.OwnerGuid = ownerGuid;
        }
        #endregion

    }
}
