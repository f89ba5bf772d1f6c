using DalraVan.CsMath;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.General;

/// <summary>
/// Represents a style definition for model objects including color, transparency, line width and line type.
/// </summary>
public class Style : ModelObject
{
    /// <summary>
    /// Gets the line type index.
    /// </summary>
    public int LineType { get; }

    /// <summary>
    /// Gets or sets the style color.
    /// </summary>
    public Color Color { get; set; } = Color.Black;

    /// <summary>
    /// Gets or sets the opacity as a value between 0 (fully transparent) and 1 (fully opaque).
    /// </summary>
    public float Opacity
    {
        // Opacity lives only in the alpha byte of Color, so Color and Opacity can never disagree.
        get => Color.A / 255f;
        set
        {
            // The value is scaled, rounded and clamped to a byte, so out-of-range input saturates.
            // For example 0.5 gives 127.5, rounded to 128, and -1 gives 0.
            byte a = (byte)Math.Max(0, Math.Min(255, Math.Round(value * 255f)));
            // Only alpha changes; the RGB channels of the current color are kept.
            Color = new Color(a, Color.R, Color.G, Color.B);
        }
    }

    /// <summary>
    /// Gets or sets the transparency as a value between 0 (fully opaque) and 1 (fully transparent).
    /// </summary>
    public float Transparency
    {
        // Transparency stores nothing of its own and is derived from alpha. A round trip can shift
        // slightly because alpha is quantised to 1/255 steps.
        get => 1f - Opacity;
        set => Opacity = 1f - value;
    }

    /// <summary>
    /// Gets the object type this style applies for.
    /// </summary>
    public ObjectType ForObjType { get; }

    /// <summary>
    /// Gets the attribute name this style applies to.
    /// </summary>
    public AttributeName ByAttrib { get; }

    /// <summary>
    /// Gets or sets the line width in abstract units.
    /// </summary>
    public float LineWidth { get; set; } = 1f;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public Style() { }

    /// <summary>
    /// Creates a style with color and optional line width.
    /// </summary>
    /// <param name="color">The color of the style.</param>
    /// <param name="lineWidth">The line width [abstract u.].</param>
    public Style(Color color, float lineWidth = 0) => (Color, LineWidth) = (color, lineWidth);

    /// <summary>
    /// Creates a style with color, owner GUID, and optional line width.
    /// </summary>
    /// <param name="color">The color of the style.</param>
    /// <param name="ownerGuid">The GUID of the owner object.</param>
    /// <param name="lineWidth">The line width.</param>
    public Style(Color color, Guid ownerGuid, float lineWidth = 0) : this(color, lineWidth) => OwnerGuid = ownerGuid;

    /// <summary>
    /// The chained constructor sets Color first, then Transparency overwrites its alpha. Changing
    /// this order would lose the stored transparency. OwnerGuid is assigned a second time here with
    /// the same value.
    /// </summary>
    private Style(Color color, float lineWidth, int lineType, float transparency, ObjectType forObjType, AttributeName byAttrib, Guid instanceGuid, Guid ownerGuid) : this(color, ownerGuid, lineWidth)
        => (LineType, Transparency, ForObjType, ByAttrib, InstanceGuid, OwnerGuid) = (lineType, transparency, forObjType, byAttrib, instanceGuid, ownerGuid);

    /// <summary>
    /// Always returns true as styles are always valid.
    /// </summary>
    /// <returns>True.</returns>
    public override bool IsValid() => true;

    /// <summary>
    /// See <see cref="ModelObject.Serialize"/>.
    /// </summary>
    public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);

    /// <summary>
    /// Deserialization proxy used to construct <see cref="Style"/> instances during serialization.
    /// </summary>
    public class DeserializationProxy : CSModelObjectProxy<Style>
    {
        /// <summary>
        /// Gets or sets the color to be used in the deserialized style.
        /// </summary>
        public Color Color { get; set; } = Color.Black;

        /// <summary>
        /// Gets or sets the line width to be used in the deserialized style.
        /// </summary>
        public float LineWidth { get; set; } = 1;

        /// <summary>
        /// Gets or sets the line type index used in the deserialized style.
        /// </summary>
        public int LineType { get; set; }

        /// <summary>
        /// Gets or sets the transparency value used in the deserialized style.
        /// </summary>
        public float Transparency { get; set; }

        /// <summary>
        /// Gets or sets the object type the style applies to.
        /// </summary>
        public ObjectType ForObjType { get; set; }

        /// <summary>
        /// Gets or sets the attribute name the style applies to.
        /// </summary>
        public AttributeName ByAttrib { get; set; }

        /// <summary>
        /// Indicates whether the deserialization proxy is ready to be deserialized.
        /// </summary>
        protected override bool IsSetDerived => true;

        /// <summary>
        /// Creates a new <see cref="Style"/> instance from the proxy values if set.
        /// </summary>
        /// <returns>Returns a new <see cref="Style"/> if proxy is set; otherwise returns null.</returns>
        protected override Style? DeserializeDerived() => IsSet
            ? new Style(Color, LineWidth, LineType, Transparency, ForObjType, ByAttrib, InstanceGuid, OwnerGuid)
            : null;
    }
}
