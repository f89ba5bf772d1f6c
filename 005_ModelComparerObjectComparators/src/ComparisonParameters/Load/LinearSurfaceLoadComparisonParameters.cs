/*
 * Linear surface load flags, each init-only and true by default. Unlike the other load parameter
 * types it has no JsonObject attribute, and its load case flag is read from the key "Compare
 * LoadCase", with a space.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters.Load;

public class LinearSurfaceLoadComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareLoadIntensity")]
    public bool CompareLoadIntensity { get; init; } = true;

    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("Compare LoadCase")]
    public bool CompareLoadCase { get; init; } = true;

    public LinearSurfaceLoadComparisonParameters(LinearSurfaceLoadComparisonParameters other) : base(other)
    {
    }

    public LinearSurfaceLoadComparisonParameters() { }
}
