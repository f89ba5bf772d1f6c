/*
 * Separates intermediate stiffeners, single or double, from folded edge stiffeners; they are
 * numbered from 1, with INVALID as -1.
 */
namespace DalraVan.Constants
{
    public enum DesignStiffenerType
    {
        INVALID = -1,
        DesignStiffener_IntermediateSingle = 1,
        DesignStiffener_IntermediateDouble = 2,
        DesignStiffener_EdgeSingleFolded = 3,
        DesignStiffener_EdgeDoubleFolded = 4
    }
}
