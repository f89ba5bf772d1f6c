using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ObjectComparators;

/// <summary>
/// Nodal load comparator
/// </summary>
public class NodeLoadComparator : IModelObjectComparator
{
    private static readonly EdgeComparator EdgeComparator = new();

    public NodeLoadComparisonParameters Parameters { get; init; } = new();

    /// <summary>
    /// Nodal load comparator
    /// </summary>
    public NodeLoadComparator()
    {
    }

    public NodeLoadComparator(NodeLoadComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// Check if two nodal loads are equal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Both objects must be nodal loads; a mismatched pair is unequal, not an error.
        if (a is not NodeLoad nodeLoadA || b is not NodeLoad nodeLoadB)
        {
            return false;
        }

        return AreEqual(nodeLoadA, nodeLoadB);
    }

    private bool AreEqual(NodeLoad a, NodeLoad b)
    {
        // Each check runs only when its parameter is on; with every switch off, any two nodal
        // loads count as equal.
        bool areEqual = !Parameters.CompareLoadCase || LoadCasesAreEqual(a, b);
        areEqual = areEqual && (!Parameters.CompareLoadIntensity || LoadIntensitiesAreEqual(a, b));
        areEqual = areEqual && (!Parameters.ComparePosition || PositionsAreEqual(a, b));

        return areEqual;
    }

    /// <summary>
    /// Check if two nodal loads have the same load case
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool LoadCasesAreEqual(NodeLoad a, NodeLoad b)
    {
        // A missing load case on either side makes the loads unequal, even when both are missing.
        bool areEqual = a.LoadCase != null && b.LoadCase != null;
        areEqual = areEqual && a.LoadCase!.InstanceGuid == b.LoadCase!.InstanceGuid;

        return areEqual;
    }

    /// <summary>
    /// Check if two nodal loads have the same load intensity
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool LoadIntensitiesAreEqual(NodeLoad a, NodeLoad b)
    {
        bool areEqual = MathUtil.EqualsWithTolerance(a.Multiplier, b.Multiplier);
        // The Multiplier and coordinate-system mismatch short-circuits, but the six force and
        // moment components below are all evaluated with &= and never short-circuit.
        areEqual = areEqual && MathUtil.EqualsWithTolerance(a.LocalCoordinateSystem.Value, b.LocalCoordinateSystem.Value);

        areEqual &= MathUtil.EqualsWithTolerance(a.X, b.X);
        areEqual &= MathUtil.EqualsWithTolerance(a.Y, b.Y);
        areEqual &= MathUtil.EqualsWithTolerance(a.Z, b.Z);
        areEqual &= MathUtil.EqualsWithTolerance(a.Mx, b.Mx);
        areEqual &= MathUtil.EqualsWithTolerance(a.My, b.My);
        areEqual &= MathUtil.EqualsWithTolerance(a.Mz, b.Mz);

        return areEqual;
    }

    /// <summary>
    /// Check if two nodal loads have the same relative position
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool PositionsAreEqual(NodeLoad a, NodeLoad b)
    {
        bool areEqual = a.EccType == b.EccType;
        areEqual &= MathUtil.EqualsWithTolerance(a.EccZ, b.EccZ);
        areEqual &= MathUtil.EqualsWithTolerance(a.EccY, b.EccY);

        // One load with an edge and one without can never match, whatever the eccentricities say.
        if (a.Edge == null != (b.Edge == null))
        {
            return false;
        }

        // When both edges are null only eccentricity type and offsets decide the position.
        if (a.Edge != null && b.Edge != null)
        {
            areEqual = areEqual && EdgeComparator.PositionsAreEqual(a.Edge, b.Edge);
        }

        return areEqual;
    }
}
