/*
 * Holds a picture as raw image bytes with its size in pixels and millimetres. A nested proxy
 * rebuilds it from serialized values.
 */
using NorroRex.Serialization;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.General
{
    public class DocPicture : ModelObjectWithName
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public int WidthMM { get; set; }
        public int HeightMM { get; set; }
        public byte[]? Image { get; set; }

        public DocPicture()
        {

        }

        public override bool IsValid()
        {
            // Pixel sizes are not checked. For example, a picture with image bytes and a size of
            // 100 by 50 mm is valid even at 0 by 0 pixels.
            return Image != null && WidthMM != 0 && HeightMM != 0;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public class DeserializationProxy : CSModelObjectProxy<DocPicture>
        {

            public string? Name { get; set; } = "";
            public int WidthPixels { get; set; }
            public int HeightPixels { get; set; }
            public int WidthMM { get; set; }
            public int HeightMM { get; set; }
            public byte[]? Image { get; set; }

            /// <summary>
            /// A proxy without image bytes counts as not set, whatever its name and size values
            /// hold.
            /// </summary>
            protected override bool IsSetDerived => Image != null;

            protected override DocPicture DeserializeDerived()
            {
                // The instance and owner GUIDs are copied, so the rebuilt picture keeps the
                // identity it was saved with.
                return new DocPicture()
                {
                    Name = Name,
                    Image = Image,
                    WidthPixels = WidthPixels,
                    HeightPixels = HeightPixels,
                    HeightMM = HeightMM,
                    WidthMM = WidthMM,
                    OwnerGuid = OwnerGuid,
                    InstanceGuid = InstanceGuid
                };
            }
        }
    }
}
