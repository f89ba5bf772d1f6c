/*
 * Fluent builder for a NodeLoadComparator covering load intensity, position and load case. Each
 * setter rebuilds the init-only parameter set with one flag assigned and returns this. Build
 * passes the result on, and the static Build takes the flags from JSON instead.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class NodeLoadComparatorBuilder
{
    private NodeLoadComparisonParameters Parameters { get; set; } = new();

    public NodeLoadComparatorBuilder CompareLoadIntensity(bool compareLoadIntensity)
    {
        Parameters = new NodeLoadComparisonParameters(Parameters) { CompareLoadIntensity = compareLoadIntensity };
        return this;
    }

    public NodeLoadComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new NodeLoadComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public NodeLoadComparatorBuilder CompareLoadCase(bool compareLoadCase)
    {
        Parameters = new NodeLoadComparisonParameters(Parameters) { CompareLoadCase = compareLoadCase };
        return this;
    }

    public NodeLoadComparator Build()
    {
        return new NodeLoadComparator(Parameters);
    }

    /// <summary>
    /// The keys equal the property names, for example {"CompareLoadCase": false}; flags left out
    /// stay true. Null deserializes to the parameterless comparator.
    /// </summary>
    public static NodeLoadComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<NodeLoadComparisonParameters>(jsonNode);

        return param is not null ? new NodeLoadComparator(param) : new NodeLoadComparator();
    }
}
