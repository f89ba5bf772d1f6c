/*
 * Compares two linear surface loads by load case, polygon position and load intensity, running the
 * checks in that order until one fails; each check is switched by a flag in Parameters. Position
 * goes to PolygonComparator. Intensity compares the multiplier and coordinate system first, then
 * the three reference points and their load values.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ObjectComparators;
public class LinearSurfaceLoadComparator : IModelObjectComparator
{
    public LinearSurfaceLoadComparisonParameters Parameters { get; init; } = new LinearSurfaceLoadComparisonParameters();

    public LinearSurfaceLoadComparator() { }

    public LinearSurfaceLoadComparator(LinearSurfaceLoadComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Returns false unless both objects are linear surface loads.
        if (a is LinearSurfaceLoad load1 && b is LinearSurfaceLoad load2)
            return AreEqual(load1, load2);
        return false;
    }

    private bool AreEqual(LinearSurfaceLoad a, LinearSurfaceLoad b)
    {
        if (!Parameters.CompareLoadCase || LoadCasesAreEqual(a, b))
        {
            if (!Parameters.ComparePosition || PositionsAreEqual(a, b))
            {
                if (!Parameters.CompareLoadIntensity || LoadIntensitiesAreEqual(a, b))
                    return true;
            }
        }

        return false;
    }

    private static bool LoadCasesAreEqual(LinearSurfaceLoad a, LinearSurfaceLoad b)
    {
        // Matches load cases by InstanceGuid and fails when either side has no load case.
        return a.LoadCase != null && b.LoadCase != null && a.LoadCase.InstanceGuid == b.LoadCase.InstanceGuid;
    }

    private static bool PositionsAreEqual(LinearSurfaceLoad a, LinearSurfaceLoad b)
    {
        // A new PolygonComparator is built with its parameterless constructor on each call, so
        // this comparator's Parameters do not reach it.
        return new PolygonComparator().AreEqual(a.Polygon, b.Polygon);
    }

    private static bool LoadIntensitiesAreEqual(LinearSurfaceLoad a, LinearSurfaceLoad b)
    {
        // The multiplier and coordinate system are checked before the points and loads, and &&
        // stops at the first failure.
        return a.Multiplier.EqualsWithTolerance(b.Multiplier) && a.LocalCoordinateSystem.Value.EqualsWithTolerance(b.LocalCoordinateSystem.Value) && LoadsAreEqual(a, b);
    }

    private static bool LoadsAreEqual(LinearSurfaceLoad a, LinearSurfaceLoad b)
    {
        // Point1, Point2 and Point3 must each be set on both loads and match within tolerance,
        // checked in that order. A null point on either side gives false, even when it is null on
        // both. Load values are cast to double for the tolerance helper, and Load3 decides the
        // result only after everything else has matched.
        if (a.Point1 != null)
        {
            if (b.Point1 != null)
            {
                if (a.Point1.Value.EqualsWithTolerance(b.Point1.Value))
                {
                    if (a.Point2 != null)
                    {
                        if (b.Point2 != null)
                        {
                            if (a.Point2.Value.EqualsWithTolerance(b.Point2.Value))
                            {
                                if (a.Point3 != null)
                                {
                                    if (b.Point3 != null)
                                    {
                                        if (a.Point3.Value.EqualsWithTolerance(b.Point3.Value) &&
                                            ((double)a.Load1).EqualsWithTolerance(b.Load1) &&
                                            ((double)a.Load2).EqualsWithTolerance(b.Load2))
                                            return ((double)a.Load3).EqualsWithTolerance(b.Load3);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    private static EdgeComparator EdgeComparator = new();
}
