using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ObjectComparators;

/// <summary>
/// Uniform surface load comparator
/// </summary>
public class UniformSurfaceLoadComparator : IModelObjectComparator
{
    public UniformSurfaceLoadComparisonParameters Parameters { get; init; } = new();

    /// <summary>
    /// Uniform surface load comparator
    /// </summary>
    public UniformSurfaceLoadComparator()
    {
    }

    public UniformSurfaceLoadComparator(UniformSurfaceLoadComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// Check if two uniform surface loads are equal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Both objects must be uniform surface loads, otherwise the pair is unequal.
        if (a is not UniformSurfaceLoad uniformSurfaceLoadA || b is not UniformSurfaceLoad uniformSurfaceLoadB)
        {
            return false;
        }

        return AreEqual(uniformSurfaceLoadA, uniformSurfaceLoadB);
    }

    private bool AreEqual(UniformSurfaceLoad a, UniformSurfaceLoad b)
    {
        // Load case is checked first, then position, then intensity; a failed enabled check skips
        // the later ones.
        bool areEqual = !Parameters.CompareLoadCase || LoadCasesAreEqual(a, b);
        areEqual = areEqual && (!Parameters.ComparePosition || PositionsAreEqual(a, b));
        areEqual = areEqual && (!Parameters.CompareLoadIntensity || LoadIntensitiesAreEqual(a, b));

        return areEqual;
    }

    /// <summary>
    /// Check if two uniform surface loads have the same load case
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool LoadCasesAreEqual(UniformSurfaceLoad a, UniformSurfaceLoad b)
    {
        // A load case missing on either side, including both, makes the loads unequal.
        bool areEqual = a.LoadCase != null && b.LoadCase != null;
        areEqual = areEqual && a.LoadCase!.InstanceGuid == b.LoadCase!.InstanceGuid;

        return areEqual;
    }

    /// <summary>
    /// Check if two uniform surface loads have the same position
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool PositionsAreEqual(UniformSurfaceLoad a, UniformSurfaceLoad b)
    {
        // A default PolygonComparator checks type, edges and holes of the loaded area.
        PolygonComparator comparator = new();
        return comparator.AreEqual(a.Polygon, b.Polygon);
    }

    /// <summary>
    /// Check if two uniform surface loads have the same load intensity
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool LoadIntensitiesAreEqual(UniformSurfaceLoad a, UniformSurfaceLoad b)
    {
        bool areEqual = MathUtil.EqualsWithTolerance(a.Multiplier, b.Multiplier);
        // Components are only compared once Multiplier and coordinate system already match.
        areEqual = areEqual && MathUtil.EqualsWithTolerance(a.LocalCoordinateSystem.Value, b.LocalCoordinateSystem.Value);
        areEqual = areEqual && LoadsAreEqual(a, b);

        return areEqual;
    }

    /// <summary>
    /// Only the three force components X, Y and Z exist for a uniform surface load; there are no
    /// moments.
    /// </summary>
    private static bool LoadsAreEqual(UniformSurfaceLoad a, UniformSurfaceLoad b)
    {
        bool areEqual = MathUtil.EqualsWithTolerance(a.X, b.X);
        areEqual &= MathUtil.EqualsWithTolerance(a.Y, b.Y);
        areEqual &= MathUtil.EqualsWithTolerance(a.Z, b.Z);

        return areEqual;
    }
}
