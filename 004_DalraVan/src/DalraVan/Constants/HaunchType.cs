/*
 * Haunch fabrication kinds; welded is 0 and so the default.
 */
namespace DalraVan.Constants
{
    public enum HaunchType
    {
        HaunchWelded = 0,
        HaunchRolled = 1
    }
}
