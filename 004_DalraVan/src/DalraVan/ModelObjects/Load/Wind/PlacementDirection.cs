/*
 * Chooses Y (0, the default) or Z (1) as the placement direction.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
	public enum PlacementDirection
	{
		Y, Z
	}
}
