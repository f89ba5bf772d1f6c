using ModelComparer.ObjectComparators.ComparisonParameters.Support;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;

namespace ModelComparer.ObjectComparators;

/// <summary>
/// Support point comparator
/// </summary>
public class SupportPointComparator : IModelObjectComparator
{
    public SupportPointComparisonParameters Parameters { get; init; } = new();

    /// <summary>
    /// Support point comparator
    /// </summary>
    public SupportPointComparator()
    {
    }

    public SupportPointComparator(SupportPointComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// Both objects must be support points; anything else is unequal.
    /// </summary>
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        if (a is not SupportPoint supportA || b is not SupportPoint supportB)
        {
            return false;
        }

        return AreEqual(supportA, supportB);
    }

    private bool AreEqual(SupportPoint a, SupportPoint b)
    {
        // Each enabled switch adds a check; with both off, any two support points are equal.
        bool areEqual = !Parameters.ComparePosition || PositionsAreEqual(a, b);
        areEqual = areEqual && (!Parameters.CompareDegreesOfFreedom || DegreesOfFreedomAreEqual(a, b));

        return areEqual;
    }

    /// <summary>
    /// Check if two support points have the same position
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool PositionsAreEqual(SupportPoint a, SupportPoint b)
    {
        // Eccentricities are checked before node coordinates and the second check is skipped when
        // the first fails.
        return EccentricitiesAreEqual(a, b) && NodeCoordinatesAreEqual(a, b);
    }

    /// <summary>
    /// Check if two support points have the same nodal eccentricities
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool EccentricitiesAreEqual(SupportPoint a, SupportPoint b)
    {
        // The type and both offsets are all evaluated with &=; none short-circuits the others.
        bool areEqual = a.EccType == b.EccType;
        areEqual &= MathUtil.EqualsWithTolerance(a.EccZ, b.EccZ);
        areEqual &= MathUtil.EqualsWithTolerance(a.EccY, b.EccY);

        return areEqual;
    }

    /// <summary>
    /// Check if two support points have the same coordinates
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool NodeCoordinatesAreEqual(SupportPoint a, SupportPoint b)
    {
        // Node coordinates are matched within the shared tolerance, not exactly.
        return MathUtil.EqualsWithTolerance(a.Point, b.Point);
    }

    /// <summary>
    /// Check if two support points have the same degrees of freedom
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool DegreesOfFreedomAreEqual(SupportPoint a, SupportPoint b)
    {
        // Each degree of freedom passes on exact Equals first, which covers values a tolerance
        // check alone may not, such as two equal infinite stiffnesses; otherwise it falls back to
        // the tolerance check.
        return (a.Support.X.Equals(b.Support.X) ||
               MathUtil.EqualsWithTolerance(a.Support.X, b.Support.X)) &&
               (a.Support.Y.Equals(b.Support.Y) ||
               MathUtil.EqualsWithTolerance(a.Support.Y, b.Support.Y)) &&
               (a.Support.Z.Equals(b.Support.Z) ||
               MathUtil.EqualsWithTolerance(a.Support.Z, b.Support.Z)) &&
               (a.Support.XX.Equals(b.Support.XX) ||
               MathUtil.EqualsWithTolerance(a.Support.XX, b.Support.XX)) &&
               (a.Support.YY.Equals(b.Support.YY) ||
               MathUtil.EqualsWithTolerance(a.Support.YY, b.Support.YY)) &&
               (a.Support.ZZ.Equals(b.Support.ZZ) ||
               MathUtil.EqualsWithTolerance(a.Support.ZZ, b.Support.ZZ)) &&
               (a.Support.W.Equals(b.Support.W) ||
               MathUtil.EqualsWithTolerance(a.Support.W, b.Support.W)) &&
               CoordinateSystemAreEqualAreEqual(a, b);
    }

    /// <summary>
    /// Check if two support points have the same coordinate system
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    private static bool CoordinateSystemAreEqualAreEqual(SupportPoint a, SupportPoint b)
    {
        // The coordinate system is part of the degrees-of-freedom check, so it is skipped when
        // CompareDegreesOfFreedom is off.
        return MathUtil.EqualsWithTolerance(a.CoordinateSystem, b.CoordinateSystem);
    }
}
