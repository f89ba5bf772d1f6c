/*
 * Auto, Manual and ManualOnly are 0 to 2; Auto is the default.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
    public enum WindSurfaceZoneGenerationRule
    {
        Auto,
        Manual,
        ManualOnly
    }
}
