/*
 * How beams are defined, by selection (0, the default) or by plane.
 */
namespace DalraVan.Constants
{
    public enum eBeamDefType
    {
        BySelection = 0,
        ByPlane = 1,
    }
}
