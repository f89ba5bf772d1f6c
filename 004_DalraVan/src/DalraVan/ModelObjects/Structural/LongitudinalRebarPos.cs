/*
 * Declares a two-member enum where Top is 0 and Bottom is 1.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.Serialization;

namespace DalraVan.ModelObjects.Structural
{
    public enum LongitudinalRebarPos
    {
        Top,
        Bottom
    }
}
