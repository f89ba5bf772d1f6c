/*
 * Edge comparison flags, each true by default and settable only at construction or by
 * deserialization. The JSON key for CompareCrossSectionPlane is CompareCrossSection, not the
 * property name.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

[JsonObject("Parameter")]
public class EdgeComparisonParameters : ComparisonParameter
{
    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("CompareLength")]
    public bool CompareLength { get; init; } = true;

    [JsonProperty("CompareCrossSection")]
    public bool CompareCrossSectionPlane { get; init; } = true;

    public EdgeComparisonParameters(EdgeComparisonParameters other) : base(other)
    {
    }

    public EdgeComparisonParameters() { }
}
