/*
 * Describes a structural steel material: elastic and thermal values, density, two pairs of yield
 * and tensile strengths with the nominal thicknesses they belong to, and the read-only values
 * Sigma, Tau and Ry. Each property carries its serialized name and, for most, a serialized unit.
 * The public value constructor fills the editable values, while the private full constructor
 * chains to it and also sets Sigma, Tau, Ry, ExportName and the guids. IsValid requires a name and
 * strictly positive values for every editable number, and ToString labels the material with Fy1.
 */
using NorroRex.Serialization;
using DalraVan.Serialization;
using DalraVan.Serialization.Desc;
using System;
using System.Collections.Generic;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Material
{
    [CustomSerializedName("STEEL")]
    public class Steel : DalraVan.ModelObjects.General.ModelObject, ISteel
    {
        /// <summary>Young's modulus of elasticity [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("STEEL_Elasticity")]
        public double Elasticity { get; set; }
        /// <summary>Poisson's ratio</summary>
        [CustomSerializedName("STEEL_Poisson")]
        public double Poisson { get; set; }
        /// <summary>Coefficient of thermal expansion [1/Celsius]</summary>
        [CustomSerializedUnit(Unit.one_Over_Celsius)]
        [CustomSerializedName("STEEL_Thermal")]
        public double Thermal { get; set; }
        /// <summary>Coefficient of thermal expansion in fire [1/Celsius]</summary>
        [CustomSerializedUnit(Unit.one_Over_Celsius)]
        [CustomSerializedName("STEEL_ThermalFi")]
        public double ThermalFire { get; set; } = 14e-6;
        /// <summary>Density [kg/m3]</summary>
        [CustomSerializedUnit(Unit.kg_Over_m3)]
        [CustomSerializedName("STEEL_Gravity")]
        public double Density { get; set; }
        /// <summary>Nominal value of yield stress [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("STEEL_Fy1")]
        public double Fy1 { get; set; }
        /// <summary>Nominal value of yield stress with reduced thickness[N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("STEEL_Fy2")]
        public double Fy2 { get; set; }
        /// <summary>
        /// Exposes only the first yield stress Fy1; Fy2, the value for reduced thickness, is never
        /// returned here.
        /// </summary>
        public double Fy => Fy1;
        /// <summary>Nominal value of tensile strength [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("STEEL_Fu1")]
        public double Fu1 { get; set; }
        /// <summary>Nominal value of tensile strength with reduced thickness [N/mm2]</summary>
        [CustomSerializedUnit(Unit.N_Over_mm2)]
        [CustomSerializedName("STEEL_Fu2")]
        public double Fu2 { get; set; }
        /// <summary>Nominal thickness for Fy1 and Fu1 [mm]</summary>
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("STEEL_ThicknessY")]
        public double ThicknessY { get; set; }
        /// <summary>Nominal thickness of Fy2 and Fu2 [mm]</summary>
        [CustomSerializedUnit(Unit.mm)]
        [CustomSerializedName("STEEL_ThicknessU")]
        public double ThicknessU { get; set; }
        /// <summary>Characteristic values of the yield strength of Steel [N/mm2]</summary>
        [CustomSerializedName("STEEL_Sigma")]
        public double Sigma { get; private set; }
        /// <summary>Characteristic values of the yield strength of Steel [N/mm2]</summary>
        [CustomSerializedName("STEEL_Tau")]
        public double Tau { get; private set; }
        /// <summary>Yield strength ratio</summary>
        [CustomSerializedName("STEEL_Ry")]
        public double Ry { get; private set; }

        [CustomSerializedName("STEEL_Name")]
        public string Name { get; set; } = "";

        #region Constructors
        /// <summary>
        /// Leaves all numbers at zero, apart from ThermalFire at 14e-6, and Name empty, so the
        /// object fails IsValid until it is filled in.
        /// </summary>
        public Steel()
        {
        }
        #endregion


        /// <summary>
        /// Like Sigma, Tau and Ry, its setter is private and only the full constructor assigns it
        /// inside this class.
        /// </summary>
        [CustomSerializedName("STEEL_ExportName")]
        public string ExportName { get; private set; } = "";

        #region Logic

        public override bool IsValid()
        {

            // Sigma, Tau and Ry are not tested, so a Steel built by the value constructor, where
            // they stay zero, can still be valid. Every tested number must be strictly above zero,
            // so zero, negative values and NaN fail; a null Name passes the first test.
            return Name != string.Empty &&
                Elasticity > 0 &&
                Poisson > 0 &&
                Thermal > 0 &&
                ThermalFire > 0 &&
                Density > 0 &&
                Fy1 > 0 &&
                Fy2 > 0 &&
                Fu1 > 0 &&
                Fu2 > 0 &&
                ThicknessY > 0 &&
                ThicknessU > 0 &&
                Elasticity > 0;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion


        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION

        /// <summary>
        /// Has no body since no property here is a model object, so an owner guid has nothing
        /// further to reach.
        /// </summary>
        protected override void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<General.ModelObject> alreadyDone)
        {

        }

        public override string ToString()
        {
            // Example: Name "B" with Fy1 355 and Fy2 345 gives "B Fy=355 N/mm2"; Fy2 is not shown,
            // and the number follows the current culture's format.
            return Name + " Fy=" + Fy1.ToString()+" N/mm2";
        }
        #endregion




        /// <summary>
        /// Takes the strengths in the order Fy1, Fy2, Fu1, Fu2, then the two thicknesses; all are
        /// doubles, so positional arguments must keep that order because the compiler cannot catch
        /// a swap, and values are stored unchecked.
        /// </summary>
        public Steel(string name,
            double elasticity, double poisson,
            double thermal, double thermalFi, double density,
            double fy1, double fy2, double fu1, double fu2, double thicknessY, double thicknessU)
        {
            this.Name = name;
            this.Elasticity = elasticity;
            this.Poisson = poisson;
            this.Thermal = thermal;
            this.ThermalFire = thermalFi;
            this.Density = density;
            this.Fy1 = fy1;
            this.Fy2 = fy2;
            this.Fu1 = fu1;
            this.Fu2 = fu2;
            this.ThicknessY = thicknessY;
            this.ThicknessU = thicknessU;
        }


        #region Full constructor
        /// <summary>
        /// Runs the value constructor first, then adds Sigma, Tau, Ry, the export name and the two
        /// guids, which no public member can set.
        /// </summary>
        private Steel(string name,
            double elasticity, double poisson,
            double thermal, double thermalFi, double density,
            double fy1, double fy2, double fu1, double fu2, double thicknessY, double thicknessU,
            double sigma, double tau, double ry, string exportName,
            Guid instGuid, Guid ownerGuid)
            : this(name, elasticity, poisson,
                  thermal, thermalFi, density,
                  fy1, fy2, fu1, fu2, thicknessY, thicknessU)
        {
            this.Sigma = sigma;
            this.Tau = tau;
            this.Ry = ry;
            this.ExportName = exportName;
            this.InstanceGuid = instGuid;
            this.OwnerGuid = ownerGuid;
        }
        #endregion

    }
}
