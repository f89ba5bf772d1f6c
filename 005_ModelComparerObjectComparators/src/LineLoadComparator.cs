/*
 * Compares two line loads by load case, intensity and position, running the checks in that order
 * until one fails; each check is switched by a flag in Parameters. Position reuses
 * EdgeComparator's geometry check on the loaded edge, then compares the placement and eccentricity
 * fields on the load itself.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ObjectComparators;
public class LineLoadComparator : IModelObjectComparator
{
    public LineLoadComparisonParameters Parameters { get; init; } = new LineLoadComparisonParameters();

    public LineLoadComparator() { }

    public LineLoadComparator(LineLoadComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Returns false unless both objects are line loads.
        if (a is LineLoad load1 && b is LineLoad load2)
            return AreEqual(load1, load2);
        return false;
    }

    private bool AreEqual(LineLoad a, LineLoad b)
    {
        if (!Parameters.CompareLoadCase || LoadCasesAreEqual(a, b))
        {
            if (!Parameters.CompareLoadIntensity || LoadIntensitiesAreEqual(a, b))
            {
                if (!Parameters.ComparePosition || PositionsAreEqual(a, b))
                    return true;
            }
        }

        return false;
    }

    private static bool LoadCasesAreEqual(LineLoad a, LineLoad b)
    {
        // Load cases match by InstanceGuid identity, not by contents. If either load has no load
        // case the check fails, even when both are null.
        return a.LoadCase != null && b.LoadCase != null && a.LoadCase.InstanceGuid == b.LoadCase.InstanceGuid;
    }

    private static bool LoadIntensitiesAreEqual(LineLoad a, LineLoad b)
    {
        // The start and end components in X, Y and Z, the multiplier and the local coordinate
        // system must all agree within tolerance.
        return a.X1.EqualsWithTolerance(b.X1) &&
               a.X2.EqualsWithTolerance(b.X2) &&
               a.Y1.EqualsWithTolerance(b.Y1) &&
               a.Y2.EqualsWithTolerance(b.Y2) &&
               a.Z1.EqualsWithTolerance(b.Z1) &&
               a.Z2.EqualsWithTolerance(b.Z2) &&
               a.Multiplier.EqualsWithTolerance(b.Multiplier) &&
               a.LocalCoordinateSystem.Value.EqualsWithTolerance(b.LocalCoordinateSystem.Value);
    }

    private static bool PositionsAreEqual(LineLoad a, LineLoad b)
    {
        // Pos1, Pos2 and the eccentricities are compared with tolerance, while End1, End2 and
        // EccType must match exactly.
        return new EdgeComparator().PositionsAreEqual(a.Edge, b.Edge) &&
               a.Pos1.EqualsWithTolerance(b.Pos1) &&
               a.Pos2.EqualsWithTolerance(b.Pos2) &&
               a.End1 == b.End1 &&
               a.End2 == b.End2 &&
               a.EccY.EqualsWithTolerance(b.EccY) &&
               a.EccZ.EqualsWithTolerance(b.EccZ) &&
               a.EccType == b.EccType;
    }
}
