/*
 * Node load flags, each init-only and true by default. The JSON keys equal the property names, so
 * an omitted key leaves its flag on.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters.Load;

[JsonObject("Parameter")]
public class NodeLoadComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareLoadIntensity")]
    public bool CompareLoadIntensity { get; init; } = true;

    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("CompareLoadCase")]
    public bool CompareLoadCase { get; init; } = true;

    public NodeLoadComparisonParameters(NodeLoadComparisonParameters other) : base(other)
    {
    }

    public NodeLoadComparisonParameters() { }
}
