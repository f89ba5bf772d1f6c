/*
 * Uniform surface load flags, each init-only and true by default. The load case flag's JSON key is
 * "Compare LoadCase" with a space, so a key spelled CompareLoadCase does not match it and the flag
 * stays true.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters.Load;

[JsonObject("Parameter")]
public class UniformSurfaceLoadComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareLoadIntensity")]
    public bool CompareLoadIntensity { get; init; } = true;

    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("Compare LoadCase")]
    public bool CompareLoadCase { get; init; } = true;

    public UniformSurfaceLoadComparisonParameters(UniformSurfaceLoadComparisonParameters other) : base(other)
    {
    }

    public UniformSurfaceLoadComparisonParameters() { }
}
