/*
 * Decides whether two model objects are the same beam by running a chain of optional checks, each
 * switched on by a flag in Parameters. The public AreEqual accepts any ModelObject, narrows both
 * to Beam, then runs the section, material, releases, position, length, bow imperfection and
 * finite element checks in that order, stopping at the first enabled check that fails. Section and
 * material comparisons go to SectionComparator and MaterialComparator, edge geometry goes to
 * EdgeComparator, and numeric fields are compared through EqualsWithTolerance.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;

namespace ModelComparer.ObjectComparators;
public class BeamComparator : IModelObjectComparator
{
    /// <summary>
    /// Read on every comparison; set it through the constructor or an object initializer, otherwise
    /// a fresh parameter set from the parameterless constructor is used.
    /// </summary>
    public BeamComparisonParameters Parameters { get; init; } = new BeamComparisonParameters();

    public BeamComparator() { }

    public BeamComparator(BeamComparisonParameters parameters)
    {
        Parameters = parameters;
    }

    /// <summary>
    /// A disabled flag makes its check pass automatically, so with every flag off any two beams
    /// compare equal. With CompareSection on and the sections differing, the method returns false
    /// without evaluating materials or any later check.
    /// </summary>
    private bool AreEqual(Beam a, Beam b)
    {
        if (!Parameters.CompareSection || SectionsAreEqual(a, b))
        {
            if (!Parameters.CompareMaterial || MaterialsAreEqual(a, b))
            {
                if (!Parameters.CompareReleases || ReleasesAreEqual(a, b))
                {
                    if (!Parameters.ComparePosition || PositionsAreEqual(a, b))
                    {
                        if (!Parameters.CompareLength || LengthsAreEqual(a, b))
                        {
                            if (!Parameters.CompareBowImperfection || BowImperfectionsAreEqual(a, b))
                            {
                                if (!Parameters.CompareFiniteElement || FiniteElementsAreEqual(a, b))
                                    return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false unless both arguments are beams, so a beam compared with another object type
    /// never matches, and neither do two non-beam objects.
    /// </summary>
    public bool AreEqual(ModelObject a, ModelObject b)
    {
        if (a is Beam beam1 && b is Beam beam2)
            return AreEqual(beam1, beam2);
        return false;
    }

    private static bool SectionsAreEqual(Beam a, Beam b)
    {
        // A new SectionComparator is built with its parameterless constructor on each call, and
        // nothing from this comparator's Parameters is passed to it.
        return new SectionComparator().AreEqual(a.Section, b.Section);
    }

    private static bool MaterialsAreEqual(Beam a, Beam b)
    {
        return new MaterialComparator().AreEqual(a.Section.Material, b.Section.Material);
    }

    private static bool ReleasesAreEqual(Beam a, Beam b)
    {
        // Compares fourteen release components, seven at each end (X, Y, Z, XX, YY, ZZ, W), and
        // returns true only when every pair matches. Each pair first tries exact Equals and then
        // falls back to EqualsWithTolerance, and the first mismatch ends the check.
        if (a.ReleaseStart.X.Equals(b.ReleaseStart.X) || a.ReleaseStart.X.EqualsWithTolerance(b.ReleaseStart.X))
        {
            if (a.ReleaseStart.Y.Equals(b.ReleaseStart.Y) || a.ReleaseStart.Y.EqualsWithTolerance(b.ReleaseStart.Y))
            {
                if (a.ReleaseStart.Z.Equals(b.ReleaseStart.Z) || a.ReleaseStart.Z.EqualsWithTolerance(b.ReleaseStart.Z))
                {
                    if (a.ReleaseStart.XX.Equals(b.ReleaseStart.XX) || a.ReleaseStart.XX.EqualsWithTolerance(b.ReleaseStart.XX))
                    {
                        if (a.ReleaseStart.YY.Equals(b.ReleaseStart.YY) || a.ReleaseStart.YY.EqualsWithTolerance(b.ReleaseStart.YY))
                        {
                            if (a.ReleaseStart.ZZ.Equals(b.ReleaseStart.ZZ) || a.ReleaseStart.ZZ.EqualsWithTolerance(b.ReleaseStart.ZZ))
                            {
                                if (a.ReleaseStart.W.Equals(b.ReleaseStart.W) || a.ReleaseStart.W.EqualsWithTolerance(b.ReleaseStart.W))
                                {
                                    if (a.ReleaseEnd.X.Equals(b.ReleaseEnd.X) || a.ReleaseEnd.X.EqualsWithTolerance(b.ReleaseEnd.X))
                                    {
                                        if (a.ReleaseEnd.Y.Equals(b.ReleaseEnd.Y) || a.ReleaseEnd.Y.EqualsWithTolerance(b.ReleaseEnd.Y))
                                        {
                                            if (a.ReleaseEnd.Z.Equals(b.ReleaseEnd.Z) || a.ReleaseEnd.Z.EqualsWithTolerance(b.ReleaseEnd.Z))
                                            {
                                                if (a.ReleaseEnd.XX.Equals(b.ReleaseEnd.XX) || a.ReleaseEnd.XX.EqualsWithTolerance(b.ReleaseEnd.XX))
                                                {
                                                    if ((a.ReleaseEnd.YY.Equals(b.ReleaseEnd.YY) || a.ReleaseEnd.YY.EqualsWithTolerance(b.ReleaseEnd.YY)) &&
                                                        (a.ReleaseEnd.ZZ.Equals(b.ReleaseEnd.ZZ) || a.ReleaseEnd.ZZ.EqualsWithTolerance(b.ReleaseEnd.ZZ)))
                                                    {
                                                        return a.ReleaseEnd.W.Equals(b.ReleaseEnd.W) || a.ReleaseEnd.W.EqualsWithTolerance(b.ReleaseEnd.W);
                                                    }
                                                }
                                            }
                                        }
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

    private static bool PositionsAreEqual(Beam a, Beam b)
    {
        // Edge positions match only when both edges are arcs or both are lines with matching
        // nodes. The eccentricities and the local coordinate system are compared with tolerance,
        // and the eccentricity type must match exactly.
        return new EdgeComparator().PositionsAreEqual(a.Edge, b.Edge) &&
               a.Eccentricity_Y.EqualsWithTolerance(b.Eccentricity_Y) &&
               a.Eccentricity_Z.EqualsWithTolerance(b.Eccentricity_Z) &&
               a.EccType == b.EccType &&
               a.LocalCoordinateSystem.Value.EqualsWithTolerance(b.LocalCoordinateSystem.Value);
    }

    private static bool LengthsAreEqual(Beam a, Beam b)
    {
        // Looks only at edge length, not position, so two beams in different places with the same
        // length pass this check.
        return a.Edge.Length.EqualsWithTolerance(b.Edge.Length);
    }

    private static bool BowImperfectionsAreEqual(Beam a, Beam b)
    {
        return a.BowImperfectionY.EqualsWithTolerance(b.BowImperfectionY) && a.BowImperfectionZ.EqualsWithTolerance(b.BowImperfectionZ);
    }

    private static bool FiniteElementsAreEqual(Beam a, Beam b)
    {
        // The element count is cast to double so the tolerance helper can compare it, and the
        // element type must match exactly.
        return ((double)a.FiniteElementCount).EqualsWithTolerance(b.FiniteElementCount) && a.FiniteElementType == b.FiniteElementType;
    }
}
