/*
 * Polygon flags for edges, holes and types, each init-only and true by default. The JSON keys
 * match the property names, so a missing key keeps its flag on.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

[JsonObject("Parameter")]
public class PolygonComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareEdges")]
    public bool CompareEdges { get; init; } = true;

    [JsonProperty("CompareHoles")]
    public bool CompareHoles { get; init; } = true;

    [JsonProperty("CompareTypes")]
    public bool CompareTypes { get; init; } = true;

    public PolygonComparisonParameters(PolygonComparisonParameters other) : base(other)
    {
    }

    public PolygonComparisonParameters() { }
}
