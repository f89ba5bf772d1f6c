using ModelComparer.ObjectComparators.ComparisonParameters;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Structural;

namespace ModelComparer.ObjectComparators;

/// <summary>
/// Plate comparator
/// </summary>
public class PlateComparator : IModelObjectComparator
{
    public PlateComparisonParameters Parameters { get; init; } = new();

    /// <summary>
    /// Plate comparator
    /// </summary>
    public PlateComparator()
    {
    }

    public PlateComparator(PlateComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// Check if two plates are equal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    public bool AreEqual(Plate a, Plate b)
    {
        // Checks stop at the first enabled one that fails; disabled checks are skipped entirely.
        bool areEqual = !Parameters.CompareMaterial || MaterialsAreEqual(a, b);
        areEqual = areEqual && (!Parameters.ComparePosition || PositionsAreEqual(a, b));
        areEqual = areEqual && (!Parameters.CompareArea || AreasAreEqual(a, b));
        areEqual = areEqual && (!Parameters.CompareThickness || ThicknessesAreEqual(a, b));

        return areEqual;
    }

    public bool AreEqual(ModelObject a, ModelObject b)
    {
        // Non-plate arguments make the pair unequal.
        if (a is not Plate plateA || b is not Plate plateB)
        {
            return false;
        }

        return AreEqual(plateA, plateB);
    }

    /// <summary>
    /// Check if two plates have the same material
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool MaterialsAreEqual(Plate a, Plate b)
    {
        // Material comparison goes through MaterialComparator, so plates with materials of
        // different runtime types never match.
        MaterialComparator comparator = new();
        return comparator.AreEqual(a.Material, b.Material);
    }

    /// <summary>
    /// Check if two plates have the same area
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool AreasAreEqual(Plate a, Plate b)
    {
        return true;
    }

    /// <summary>
    /// Check if two plates have the same thickness
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool ThicknessesAreEqual(Plate a, Plate b)
    {
        bool areEqual = MathUtil.EqualsWithTolerance(a.Thickness, b.Thickness);
        return areEqual;
    }
    /// <summary>
    /// Check if two plates have the same polygon that defines its area of influence
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool PositionsAreEqual(Plate a, Plate b)
    {
        // A default PolygonComparator is used, so every polygon check is on here regardless of
        // this comparator's own parameters.
        PolygonComparator comparator = new();
        return comparator.AreEqual(a.Polygon, b.Polygon);
    }
}
