/*
 * General (0, the default) or obstacle (1) surfaces for wind simulation.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
    public enum WindSimulationSurfaceType
    {
        WindSurfaceCategory_General,
        WindSurfaceCategory_Obstacle
    }
}
