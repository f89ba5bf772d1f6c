/*
 * Holds the switches that turn individual beam checks on or off, read and written by
 * Newtonsoft.Json under the names in the attributes; every switch defaults to true.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

/// <summary>
/// Attributes that will affect beam comparison process.
/// </summary>
[JsonObject("Parameter")]
public class BeamComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareSection")]
    public bool CompareSection { get; init; } = true;
    [JsonProperty("CompareMaterial")]
    public bool CompareMaterial { get; init; } = true;
    [JsonProperty("CompareReleases")]
    public bool CompareReleases { get; init; } = true;
    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;
    [JsonProperty("CompareLength")]
    public bool CompareLength { get; init; } = true;
    [JsonProperty("CompareBowImperfection")]
    public bool CompareBowImperfection { get; init; } = true;
    [JsonProperty("CompareFiniteElement")]
    public bool CompareFiniteElement { get; init; } = true;

    /// <summary>
    /// Property initializers run before the base constructor, which then copies public properties
    /// from other by reflection, so copied values replace the true defaults.
    /// </summary>
    public BeamComparisonParameters(BeamComparisonParameters other) : base(other)
    { }
    public BeamComparisonParameters() { }
}
