/*
 * Receives points one at a time as x, y and z coordinates.
 */
namespace DalraVan.Util;

public interface IMeshBuilder
{
    void AddPoint(double x, double y, double z);
}
