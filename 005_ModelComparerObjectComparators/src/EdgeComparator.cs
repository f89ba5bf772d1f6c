/*
 * Compares two edges by position, length and cross-section plane, running the checks in that order
 * until one fails; each check is gated by a flag in Parameters. PositionsAreEqual is public so
 * that other comparators can check edge geometry alone, without going through the flags.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;

namespace ModelComparer.ObjectComparators;
public class EdgeComparator : IModelObjectComparator
{
    public EdgeComparisonParameters Parameters { get; init; } = new EdgeComparisonParameters();

    public EdgeComparator() { }

    public EdgeComparator(EdgeComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Returns false unless both objects implement IEdge.
        if (a is IEdge edge1 && b is IEdge edge2)
            return AreEqualEdges(edge1, edge2);
        return false;
    }

    public bool AreEqualEdges(IEdge a, IEdge b)
    {
        if (!Parameters.ComparePosition || PositionsAreEqual(a, b))
        {
            if (!Parameters.CompareLength || LengthsAreEqual(a, b))
            {
                if (!Parameters.CompareCrossSectionPlane || PlanesAreEqual(a, b))
                    return true;
            }
        }

        return false;
    }


    public bool PositionsAreEqual(IEdge a, IEdge b)
    {
        // Mixed types, such as an arc against a line, fail because neither branch matches. Arcs
        // also need matching midpoints, since two arcs can share end nodes and still curve
        // differently.
        return (a is Arc arc1 && b is Arc arc2 && PositionsAreEqual(arc1, arc2)) ||
               (a is Line line1 && b is Line line2 && PositionsAreEqual(line1, line2));
    }

    private static bool PositionsAreEqual(Line a, Line b)
    {
        return a.StartNode.Value.EqualsWithTolerance(b.StartNode.Value) && a.EndNode.Value.EqualsWithTolerance(b.EndNode.Value);
    }

    private static bool PositionsAreEqual(Arc a, Arc b)
    {
        return a.StartNode.Value.EqualsWithTolerance(b.StartNode.Value) &&
               a.EndNode.Value.EqualsWithTolerance(b.EndNode.Value) &&
               a.MidPoint.EqualsWithTolerance(b.MidPoint);
    }

    private static bool PlanesAreEqual(IEdge a, IEdge b)
    {
        // Uses == on the coordinate system values rather than EqualsWithTolerance, unlike the
        // other checks here.
        return a.LocalCoordinateSystem.Value == b.LocalCoordinateSystem.Value;
    }

    private static bool LengthsAreEqual(IEdge a, IEdge b)
    {
        return a.Length.EqualsWithTolerance(b.Length);
    }
}
