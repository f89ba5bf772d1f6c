/*
 * Fluent builder for a LineLoadComparator over intensity, position and load case flags. Each
 * setter swaps in a rebuilt parameter set with one flag assigned and returns this. Build hands
 * that set to the comparator; the static Build reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class LineLoadComparatorBuilder
{
    private LineLoadComparisonParameters Parameters { get; set; } = new();

    public LineLoadComparatorBuilder CompareLoadIntensity(bool compareLoadIntensity)
    {
        Parameters = new LineLoadComparisonParameters(Parameters) { CompareLoadIntensity = compareLoadIntensity };
        return this;
    }

    public LineLoadComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new LineLoadComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public LineLoadComparatorBuilder CompareLoadCase(bool compareLoadCase)
    {
        Parameters = new LineLoadComparisonParameters(Parameters) { CompareLoadCase = compareLoadCase };
        return this;
    }

    public LineLoadComparator Build()
    {
        return new LineLoadComparator(Parameters);
    }

    /// <summary>
    /// JSON keys drop the Compare prefix, so {"Position": false} switches off ComparePosition and
    /// leaves the other two at true. Null deserializes to the parameterless comparator.
    /// </summary>
    public static LineLoadComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<LineLoadComparisonParameters>(jsonNode);

        return param is not null ? new LineLoadComparator(param) : new LineLoadComparator();
    }
}
