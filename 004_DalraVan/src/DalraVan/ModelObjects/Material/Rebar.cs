/*
 * Holds reinforcing bar material data: name, elastic and thermal values, density, Fyk and EpsSu,
 * each with a serialized name but, unlike the steel classes, no serialized unit. Name has no
 * initializer, so a new Rebar starts with a null name and all numbers at zero.
 */
using NorroRex.Serialization;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Material
{
    [CustomSerializedName("REBAR")]
    public class Rebar : DalraVan.ModelObjects.General.ModelObject, IMaterial
    {
        [CustomSerializedName("REBAR_Name")]
        public string Name { get; set; }
        [CustomSerializedName("REBAR_Elasticity")]
        public double Elasticity { get; set; }
        [CustomSerializedName("REBAR_Poisson")]
        public double Poisson { get; set; }
        [CustomSerializedName("REBAR_Thermal")]
        public double Thermal { get; set; }
        [CustomSerializedName("REBAR_Gravity")]
        public double Density { get; set; }
        [CustomSerializedName("REBAR_Fyk")]
        public double Fyk { get; set; }


        [CustomSerializedName("REBAR_EpsSu")]
        public double EpsSu { get; set; }


        /// <summary>
        /// The setter is private and no constructor here assigns it, so it stays empty within this
        /// class.
        /// </summary>
        [CustomSerializedName("REBAR_ExportName")]
        public string ExportName { get; private set; } = "";



        public override string ToString()
        {
            return Name;
        }

        #region Constructors
        public Rebar() { }
        #endregion

        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION
        public override bool IsValid()
        {
            // Accepts every Rebar, whatever its values.
            return true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion
    }
}
