/*
 * Terrain categories Zero to IV map to the plain numbers 0 to 4.
 */
namespace DalraVan.Constants
{
	public enum eterrainCategory
	{
		Zero = 0,
		I = 1,
		II = 2,
		III = 3,
		IV = 4
	}
}
