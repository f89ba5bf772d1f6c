/*
 * Mass group types, with LGType_Invalid as 0 so that an unset value reads as invalid.
 */
namespace DalraVan.Constants
{
    public enum MassGroupType
    {
        LGType_Invalid = 0,
        LGType_EN_P = 1,
        LGType_EN_T = 2,
        LGType_EN_S = 3
    }
}
