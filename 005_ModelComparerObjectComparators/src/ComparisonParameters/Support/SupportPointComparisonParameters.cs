/*
 * Support point flags for degrees of freedom and position, each init-only and true by default. The
 * JSON keys equal the property names.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters.Support;

[JsonObject("Parameter")]
public class SupportPointComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareDegreesOfFreedom")]
    public bool CompareDegreesOfFreedom { get; init; } = true;

    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    public SupportPointComparisonParameters(SupportPointComparisonParameters other) : base(other)
    {
    }

    public SupportPointComparisonParameters() { }
}
