/*
 * Smooth, Rough, VeryRough and User are 0 to 3; Smooth is the default.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
	public enum FrictionType
    {
        Smooth,
        Rough,
        VeryRough,
        User
    }
}
