using NorroRex.Serialization;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Structural
{
    /// <summary>
    /// Longitudinal Rebar
    /// Longitudinal Rebar are used to model reinforcing bars running along the length of a structural member.
    /// These bars can be used to represent various types of reinforcements.
    /// </summary>
    [CustomSerializedName("LONGITUDINAL_REBAR")]
    public class Rebar_Longitudinal : ModelObject
    {
        /// <summary>
        /// Indicates if Area of rebar should be used instead of diameter (default value is false).
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_SetWithArea")]
        public bool SetWithArea { get; set; }

        /// <summary>
        /// Specifies the total rebar area (only used when SetWithArea is set to true)
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Area")]
        public float Area { get; set; }

        /// <summary>
        /// Specifies the diameter of the rebar (only used when SetWithArea is set to false)
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Diameter")]
        public float Diameter { get; set; }
        
        /// <summary>
        /// Specifies the number of rebar to be used.
        /// Defines the count of individual reinforcing bars in the specified group.
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Number")]
        public int Number { get; set; }

        /// <summary>
        /// Specifies the vertical position of the rebar.
        /// It can be set to zero for a middle position or to non-zero values to indicate the top or bottom positions relative to the mid-surface of the section.
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Position")]
        public RebarPosition Position { get; set; }

        /// <summary>
        /// Specifies the precise vertical position of the rebar along the y-axis.
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_VerticalPosition")]
        public float VerticalPosition { get; set; }
        
        /// <summary>
        /// Specifies the precise horizontal position of the rebar along the x-axis
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_HorizontalPosition")]
        public float HorizontalPosition { get; set; }

        /// <summary>
        /// Side (A or B) of the Release where the rebars should start.
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_End1")]
        public eEnd End1 { get; set; }

        /// <summary>
        /// Distance of Release from End1 (must be a positive value)
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Pos1")]
        public float Pos1 { get; set; }

        /// <summary>
        /// Side (A or B) of the Release where the rebars should end. Default is set to EndB
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_End2")]
        public eEnd End2 { get; set; } = eEnd.EndB;

        /// <summary>
        /// Distance of Release from End2 (must be a positive value)
        /// </summary>
        [CustomSerializedName("LONGITUDINAL_REBAR_Pos2")]
        public float Pos2 { get; set; }

        /// <summary>
        /// A string that presents all the information of Longitudinal Rebar
        /// </summary>
        public override string ToString() => $"Longitudinal Rebar: d={Diameter}, Number: {Number}";

        /// <inheritdoc />
        public override bool IsValid()
        {
            // Only Middle, Top and Bottom positions count as valid, so any other RebarPosition value makes
            // the rebar invalid. Diameter, Area, Number and the positions are not checked here.
            return Position == Constants.RebarPosition.Middle || Position == Constants.RebarPosition.Top || Position == Constants.RebarPosition.Bottom;
        }

        /// <summary>
        /// This method receives an `ISerializer` object
        /// and serializes the current object using the serializer.
        /// </summary>
        /// <param name="serializer">The serializer to use for serialization.</param>
        public override void Serialize(ISerializer serializer)
        {
            // The serializer gets the whole object and reads the CustomSerializedName attributes
            // to name each property.
            serializer.Serialize(this);
        }

        /// <summary>
        /// This class is a proxy for deserializing the Rebar_Longitudinal class with additional features and customizations.
        /// It inherits from the CSModelObjectPOCProxy class.
        /// </summary>
        public class DeserializationProxy : CSModelObjectPOCProxy<Rebar_Longitudinal>
        {
        }
    }
}
