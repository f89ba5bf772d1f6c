/*
 * Contract for objects that produce their outline as a sequence of polygons.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using System.Collections.Generic;

namespace NorroRex.ModelObjects.Sections
{
    public interface IOutLineGenerator
    {
        IEnumerable<Polygon> GenerateOutline();
    }
}
