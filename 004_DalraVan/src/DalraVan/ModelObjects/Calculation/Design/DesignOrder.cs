/*
 * Two design order choices; DesignSettings_FirstOrder is 0 and the default.
 */
namespace DalraVan.ModelObjects.Calculation.Design
{
    public enum DesignOrder
    {
        DesignSettings_FirstOrder,
        DesignSettings_HighestOrder
    }
}
