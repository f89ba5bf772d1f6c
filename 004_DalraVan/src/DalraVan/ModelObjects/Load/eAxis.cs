/*
 * The X, Y and Z axes map to 0 to 2; X is the default.
 */
namespace DalraVan.ModelObjects.Load
{
    public enum eAxis
    {
		X,
		Y,
		Z
	}
}
