/*
 * Filling material of a purlin line connection; PUR is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum EPurlinLine_RotStiff_Connection_FillingMaterial
    {
        FillingMaterial_PUR = 0,
        FillingMaterial_MineralWool = 1
    }
}
