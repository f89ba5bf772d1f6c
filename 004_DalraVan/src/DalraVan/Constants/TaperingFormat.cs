namespace DalraVan.Constants
{
    /// <summary>
    /// Defines how Column/Top web of plate girder is tapering along height
    /// </summary>
    public enum TaperingFormat
    {
        /// <summary>
        /// Keeps left side fix and moves right side of web according to tapering slop [Default value]
        /// </summary>
        Bottom = 0,
        /// <summary>
        /// Keeps center of web fix and moves left and right side of web according to tapering slop 
        /// </summary>
        Centric = 1,
        /// <summary>
        /// Keeps right side fix and moves left side of web according to tapering slop
        /// </summary>
        Top = 2
    }
    /// <summary>
    /// Values are not contiguous; the number 2 is not used, so casts from stored integers must not
    /// assume a dense range.
    /// </summary>
    public enum eLoadDirectionType
    {
        Global = 0,
        Local = 1,
        /// <summary>
        /// Directions are taken relative to a user-defined coordinate system.
        /// </summary>
        UserCoordSys = 3,
        Projected = 4
    }
}
