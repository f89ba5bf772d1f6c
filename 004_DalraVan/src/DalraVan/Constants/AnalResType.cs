/*
 * Lists the kinds of analysis result, with INVALID as 0 so that a default-initialised value reads
 * as invalid.
 */
namespace DalraVan.Constants
{
    public enum AnalResType
    {
        INVALID = 0,
        FirstOrder = 1,
        SecondOrder = 2,
        GlobalStability = 3,
        Sensitivity = 4,
        ImperfectionSensitivity = 5,
        BucklingEigenpairs = 6,
        PlasticHinge = 7
    }
}
