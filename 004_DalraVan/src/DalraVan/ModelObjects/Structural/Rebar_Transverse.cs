using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Transverse Rebar
    /// Transverse Rebar are used to model transverse reinforcing bars in a structural member.
    /// These bars can represent various types of reinforcements placed across the member's width.
    /// </summary>
    [CustomSerializedName("TRANSVERSE_REBAR")]
    public class Rebar_Transverse : ModelObject
    {
        /// <summary>
        /// Distance between individual bars
        /// Specifies the separation distance between adjacent transverse bars within the group.
        /// </summary>
        [CustomSerializedName("TRANSVERSE_REBAR_Distance")]
        [CustomSerializedUnit(Unit.mm)]
        public float Distance { get; set; }

        /// <summary>
        /// Side (A or B) of the Release where the rebars should start.
        /// </summary>
        [CustomSerializedName("TRANSVERSE_REBAR_End1")]
        public eEnd End1 { get; set; }

        /// <summary>
        /// Distance of Release from End1 (must be a positive value)
        /// </summary>
        [CustomSerializedName("TRANSVERSE_REBAR_Pos1")]
        [CustomSerializedUnit(Unit.mm)]
        public float Pos1 { get; set; }

        /// <summary>
        /// Side (A or B) of the Release where the rebars should end. Default is set to EndB
        /// </summary>
        [CustomSerializedName("TRANSVERSE_REBAR_End2")]
        public eEnd End2 { get; set; } = eEnd.EndB;

        /// <summary>
        /// Distance of Release from End2 (must be a positive value)
        /// </summary>
        [CustomSerializedName("TRANSVERSE_REBAR_Pos2")]
        [CustomSerializedUnit(Unit.mm)]
        public float Pos2 { get; set; }
        
        /// <inheritdoc />
        public override bool IsValid()
        {
            // No property is checked, so a zero or negative Distance or Pos value still counts as
            // valid.
            return true;
        }

        /// <summary>
        /// A string that presents all the information of Transverse Rebar
        /// </summary>
        public override string ToString() => $"Transverse Rebar: distance={Distance}, from: {End1.ToString()}:{Pos1}, to: {End2.ToString()}:{Pos2}";

        /// <summary>
        /// This method receives an `ISerializer` object
        /// and serializes the current object using the serializer.
        /// </summary>
        /// <param name="serializer">The serializer to use for serialization.</param>
        public override void Serialize(ISerializer serializer)
        {
            // The serializer gets the whole object and reads the attributes on each property; the
            // mm unit attributes mark Distance, Pos1 and Pos2.
            serializer.Serialize(this);
        }
    }
}
