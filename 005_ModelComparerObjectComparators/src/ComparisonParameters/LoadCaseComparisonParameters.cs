/*
 * Load case flags, each init-only and true by default. The builder methods CompareLoadGroups,
 * CompareValue and CompareResultType set CompareLoadGroup, CompareValue and CompareResultSettings
 * respectively.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

[JsonObject("Parameter")]
public class LoadCaseComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareLoadGroup")]
    public bool CompareLoadGroup { get; init; } = true;

    [JsonProperty("CompareResultSettings")]
    public bool CompareResultSettings { get; init; } = true;

    [JsonProperty("CompareValue")]
    public bool CompareValue { get; init; } = true;

    public LoadCaseComparisonParameters()
    {
    }

    public LoadCaseComparisonParameters(LoadCaseComparisonParameters parameters) : base(parameters)
    {
    }
}
