/*
 * Fluent builder that collects beam comparison flags and turns them into a BeamComparator. Each
 * setter replaces Parameters with a new BeamComparisonParameters built from the current one, sets
 * a single flag in an object initializer, and returns the same builder so calls can chain. The
 * static Build skips the builder and reads the flags from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class BeamComparatorBuilder
{
    /// <summary>
    /// Starts as a parameterless BeamComparisonParameters. Each setter replaces it, so Build sees
    /// whatever instance the last setter produced.
    /// </summary>
    private BeamComparisonParameters Parameters { get; set; } = new();

    public BeamComparatorBuilder CompareSection(bool compareSection)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareSection = compareSection };
        return this;
    }

    public BeamComparatorBuilder CompareMaterial(bool compareMaterial)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareMaterial = compareMaterial };
        return this;
    }

    public BeamComparatorBuilder CompareReleases(bool compareReleases)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareReleases = compareReleases };
        return this;
    }

    public BeamComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new BeamComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public BeamComparatorBuilder CompareLength(bool compareLength)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareLength = compareLength };
        return this;
    }

    public BeamComparatorBuilder CompareBowImperfection(bool compareBowImperfection)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareBowImperfection = compareBowImperfection };
        return this;
    }

    public BeamComparatorBuilder CompareFiniteElement(bool compareFiniteElement)
    {
        Parameters = new BeamComparisonParameters(Parameters) { CompareFiniteElement = compareFiniteElement };
        return this;
    }

    public BeamComparator Build()
    {
        return new BeamComparator(Parameters);
    }

    /// <summary>
    /// Static, so no builder instance is needed. If the JSON text deserializes to null, as the
    /// literal null does, the comparator's parameterless constructor is used; malformed JSON makes
    /// JsonConvert throw rather than fall back.
    /// </summary>
    public static BeamComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<BeamComparisonParameters>(jsonNode);

        return param is not null ? new BeamComparator(param) : new BeamComparator();
    }
}
