/*
 * Load group types count up from LGType_Invalid at 1, so each later member is one higher, ending
 * with LGType_NTC_P_NS at 12.
 */
namespace DalraVan.Constants
{
    public enum eLoadGroupType
    {
        LGType_Invalid = 1,
        LGType_EN_P,
        LGType_EN_T,
        LGType_EN_C,
        LGType_EN_A,
        LGType_EN_E,
        LGType_EN_M,
        LGType_EN_W,
        LGType_EN_S,
        LGType_EN_AS,
        LGType_EN_Fire,
        LGType_NTC_P_NS
    }
}
