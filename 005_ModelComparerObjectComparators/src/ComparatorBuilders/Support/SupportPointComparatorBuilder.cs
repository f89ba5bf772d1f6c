/*
 * Fluent builder for a SupportPointComparator with two flags, degrees of freedom and position.
 * Each setter rebuilds the init-only parameter set with one flag assigned and returns this. Build
 * uses that set, and the static Build reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Support;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders.Support;

public class SupportPointComparatorBuilder
{
    private SupportPointComparisonParameters Parameters { get; set; } = new();

    public SupportPointComparatorBuilder CompareDegreesOfFreedom(bool compareDegreesOfFreedom)
    {
        Parameters = new SupportPointComparisonParameters(Parameters)
        {
            CompareDegreesOfFreedom = compareDegreesOfFreedom
        };
        return this;
    }

    public SupportPointComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new SupportPointComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public SupportPointComparator Build()
    {
        return new SupportPointComparator(Parameters);
    }

    /// <summary>
    /// Keys equal the property names; a missing key keeps its flag true. A null result yields the
    /// parameterless comparator.
    /// </summary>
    public static SupportPointComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<SupportPointComparisonParameters>(jsonNode);

        return param is not null ? new SupportPointComparator(param) : new SupportPointComparator();
    }
}
