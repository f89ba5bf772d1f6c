using System.Linq;
using ModelComparer.ObjectComparators.ComparisonParameters;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;

namespace ModelComparer.ObjectComparators;

/// <summary>
/// Polygon comparator
/// </summary>
public class PolygonComparator : IModelObjectComparator
{
    public PolygonComparisonParameters Parameters { get; set; } = new();

    /// <summary>
    /// Polygon comparator
    /// </summary>
    public PolygonComparator()
    {
    }

    public PolygonComparator(PolygonComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// Check if two polygons are equal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Both arguments must be polygons, otherwise the result is unequal.
        if (a is not Polygon polygonA || b is not Polygon polygonB)
        {
            return false;
        }

        return AreEqual(polygonA, polygonB);
    }

    public bool AreEqual(Polygon a, Polygon b)
    {
        bool areEqual = !Parameters.CompareTypes || PolygonTypesAreEqual(a, b);
        areEqual = areEqual && (!Parameters.CompareEdges || EdgesAreEqual(a, b));
        areEqual = areEqual && (!Parameters.CompareHoles || HolesAreEqual(a, b));

        return areEqual;
    }

    /// <summary>
    /// Check if two polygons have the same polygon type
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool PolygonTypesAreEqual(Polygon a, Polygon b)
    {
        bool areEqual = a.PolygonType == b.PolygonType;
        return areEqual;
    }

    /// <summary>
    /// Check if two polygons have the same number of equivalent edges
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool EdgesAreEqual(Polygon a, Polygon b)
    {
        // Edge counts must match before pairing; Zip would otherwise silently drop the extra edges
        // of the longer list.
        bool areEqual = a.Edges.Count == b.Edges.Count;

        if (areEqual)
        {
            areEqual &= CompareEdges(a, b);
        }

        return areEqual;
    }

    private static bool CompareEdges(Polygon a, Polygon b)
    {
        // Edges are paired by index, so the same outline listed from a different start edge or in
        // reverse order compares unequal.
        foreach ((IEdge edgeA, IEdge edgeB) in a.Edges.Zip(b.Edges, (x, y) => (x, y)))
        {
            EdgeComparator comparer = new();
            if (!comparer.AreEqualEdges(edgeA, edgeB))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Check if two polygons have the same number of equivalent edges of their holes
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public static bool HolesAreEqual(Polygon a, Polygon b)
    {
        // Holes are matched by position in the list, so the same holes in a different order make
        // the polygons unequal.
        bool areEqual = a.Holes.Count == b.Holes.Count;

        if (areEqual)
        {
            areEqual &= CompareHoles(a, b);
        }

        return areEqual;
    }

    private static bool CompareHoles(Polygon a, Polygon b)
    {
        foreach ((Polygon edgeA, Polygon edgeB) in a.Holes.Zip(b.Holes, (x, y) => (x, y)))
        {
            // Only the edges of each hole are compared; hole polygon types and nested holes are
            // not checked.
            if (!EdgesAreEqual(edgeA, edgeB))
            {
                return false;
            }
        }
        return true;
    }
}
