/*
 * Picks the X or Y friction direction; X is 0 and the default.
 */
namespace DalraVan.Constants
{
    public enum eFrictionDir
    {
		X,
		Y
	}
}
