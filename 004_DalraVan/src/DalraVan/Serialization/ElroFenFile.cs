using System.Text;

namespace DalraVan.Serialization
{
    /// <summary>
    /// Fixed names of the entries inside an elrofen archive and the encodings used to write them.
    /// </summary>
    public static class ElroFenFile
    {
        public static string ElroFenHeader { get; } = "ElroFen";
        public static string ElroFenExtension { get; } = "elrofen";
        public static string SCHEMAFILE { get; } = "schema.json";
        public static string DATAFILE { get; } = "data.bin";
        public static string LOGFILE { get; } = "log.json";
        public static string METADATAFILE { get; } = "metadata.json";

        /// <summary>
        /// A filenév a kiterjesztesl bezárólag, itt nincs használva.
        /// </summary>
        public static string PREVIEW_PNG { get; } = "preview.png";

        /// <summary>
        /// A fájlok olvasásához és létrehozásához használt kódolás, UTF8 preamble nélkül.
        /// </summary>
        public static Encoding Encoding { get; } = new UTF8Encoding(false);

        /// <summary>
        /// A bináris adatok olvasásához és létrehozásához használt kódolás, little endian, bájtsorrend-jelzővel.
        /// </summary>
        public static Encoding BinaryEncoding { get; } = new UnicodeEncoding(false, true);
    }
}
