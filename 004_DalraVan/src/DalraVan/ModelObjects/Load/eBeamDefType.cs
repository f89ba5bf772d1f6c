/*
 * Declares a two-member enum whose numbers are set explicitly to 0 and 1.
 */
using DalraVan.Constants;
using DalraVan.FreeFormOplet;
using DalraVan.Linq;
using DalraVan.Linq.Attributes;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization;
using DalraVan.Utility;

namespace DalraVan.ModelObjects.Load
{
    public enum eBeamDefType
    {
        BySelection = 0,
        ByPlane = 1
    }
}
