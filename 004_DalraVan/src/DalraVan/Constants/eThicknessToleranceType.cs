/*
 * Three tolerance choices sit at 1 to 3 and INVALID at -1; 0 names no member.
 */
namespace DalraVan.Constants
{
    public enum eThicknessToleranceType
    {
        INVALID = -1,
        ThicknessTolerance_Manual = 1,
        ThicknessTolerance_Normal = 2,
        ThicknessTolerance_Special = 3
    }
}
