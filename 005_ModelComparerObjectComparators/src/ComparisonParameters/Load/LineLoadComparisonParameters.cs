/*
 * Line load flags, each true unless set otherwise. Their JSON keys drop the Compare prefix, so
 * LoadIntensity, Position and LoadCase map to the three properties.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters.Load;

[JsonObject("Parameter")]
public class LineLoadComparisonParameters : ComparisonParameter
{
    [JsonProperty("LoadIntensity")]
    public bool CompareLoadIntensity { get; init; } = true;

    [JsonProperty("Position")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("LoadCase")]
    public bool CompareLoadCase { get; init; } = true;

    public LineLoadComparisonParameters(LineLoadComparisonParameters other) : base(other)
    {
    }

    public LineLoadComparisonParameters() { }
}
