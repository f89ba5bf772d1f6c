/*
 * Plate flags for material, thickness, position and area, each true unless a caller or the JSON
 * sets it false. Keys equal the property names, and the copy constructor hands its argument to the
 * ComparisonParameter base constructor.
 */
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparisonParameters;

[JsonObject("Parameter")]
public class PlateComparisonParameters : ComparisonParameter
{
    [JsonProperty("CompareMaterial")]
    public bool CompareMaterial { get; init; } = true;

    [JsonProperty("CompareThickness")]
    public bool CompareThickness { get; init; } = true;

    [JsonProperty("ComparePosition")]
    public bool ComparePosition { get; init; } = true;

    [JsonProperty("CompareArea")]
    public bool CompareArea { get; init; } = true;

    public PlateComparisonParameters(PlateComparisonParameters parameters) : base(parameters)
    {
    }

    public PlateComparisonParameters() { }
}
