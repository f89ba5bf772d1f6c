/*
 * Fluent builder for an EdgeComparator. Each setter rebuilds the edge parameter set with one flag
 * changed and returns this, so calls can chain. Build passes the current set to the comparator,
 * and the static overload reads the flags from JSON instead.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class EdgeComparatorBuilder
{
    /// <summary>
    /// The edge flags are init-only, so this instance is replaced rather than changed.
    /// </summary>
    private EdgeComparisonParameters Parameters { get; set; } = new();

    public EdgeComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new EdgeComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public EdgeComparatorBuilder CompareLength(bool compareLength)
    {
        Parameters = new EdgeComparisonParameters(Parameters) { CompareLength = compareLength };
        return this;
    }

    public EdgeComparatorBuilder CompareCrossSectionPlane(bool compareCrossSectionPlane)
    {
        Parameters = new EdgeComparisonParameters(Parameters)
        {
            CompareCrossSectionPlane = compareCrossSectionPlane
        };
        return this;
    }

    public EdgeComparator Build()
    {
        return new EdgeComparator(Parameters);
    }

    /// <summary>
    /// Keys follow the JsonProperty names, so {"CompareCrossSection": false} turns off
    /// CompareCrossSectionPlane. Flags missing from the JSON keep their initializer value of true,
    /// and a null result falls back to the parameterless EdgeComparator.
    /// </summary>
    public static EdgeComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<EdgeComparisonParameters>(jsonNode);

        return param is not null ? new EdgeComparator(param) : new EdgeComparator();
    }
}
