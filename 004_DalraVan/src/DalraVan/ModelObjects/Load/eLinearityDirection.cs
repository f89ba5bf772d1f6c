/*
 * Local_X (0, the default), Local_Y (1) or CustomPlaneBy3Pts (2).
 */
namespace DalraVan.ModelObjects.Load
{
    public enum eLinearityDirection
	{
		Local_X,
		Local_Y,
		CustomPlaneBy3Pts
	}
}
