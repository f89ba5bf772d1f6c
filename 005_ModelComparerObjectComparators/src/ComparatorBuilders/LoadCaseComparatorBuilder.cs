/*
 * Fluent builder for a LoadCaseComparator. Each setter rebuilds the init-only parameter set with
 * one flag set and returns this for chaining. Build uses the current set, and the static overload
 * reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class LoadCaseComparatorBuilder
{
    private LoadCaseComparisonParameters Parameters { get; set; } = new();

    /// <summary>
    /// The method name is plural, but the flag it sets is CompareLoadGroup.
    /// </summary>
    public LoadCaseComparatorBuilder CompareLoadGroups(bool compareLoadGroup)
    {
        Parameters = new LoadCaseComparisonParameters(Parameters) { CompareLoadGroup = compareLoadGroup };
        return this;
    }

    public LoadCaseComparatorBuilder CompareValue(bool compareValues)
    {
        Parameters = new LoadCaseComparisonParameters(Parameters) { CompareValue = compareValues };
        return this;
    }

    /// <summary>
    /// Despite its name, this sets CompareResultSettings.
    /// </summary>
    public LoadCaseComparatorBuilder CompareResultType(bool compareResultSettings)
    {
        Parameters = new LoadCaseComparisonParameters(Parameters) { CompareResultSettings = compareResultSettings };
        return this;
    }

    public LoadCaseComparator Build()
    {
        return new LoadCaseComparator(Parameters);
    }

    /// <summary>
    /// Keys are CompareLoadGroup, CompareResultSettings and CompareValue; any key left out stays
    /// true. A null result gives the parameterless comparator.
    /// </summary>
    public static LoadCaseComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<LoadCaseComparisonParameters>(jsonNode);

        return param is not null ? new LoadCaseComparator(param) : new LoadCaseComparator();
    }
}
