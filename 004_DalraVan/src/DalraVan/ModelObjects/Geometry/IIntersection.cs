/*
 * Lets a geometry intersect a Line or an Arc, returning IntersectionData items within a tolerance
 * that defaults to 0.0001.
 */
using DalraVan.CsMath;

using System.Collections.Generic;

namespace DalraVan.ModelObjects.Geometry
{
    public interface IIntersection
    {
        IList<IntersectionData> Intersect(Line other, double tolerance = 0.0001);

        IList<IntersectionData> Intersect(Arc other, double tolerance = 0.0001);
    }
}
