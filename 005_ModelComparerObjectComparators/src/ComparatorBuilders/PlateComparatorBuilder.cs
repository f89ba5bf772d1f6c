/*
 * Fluent builder for a PlateComparator over material, position, area and thickness. Each setter
 * replaces Parameters with a copy that has one flag set through an object initializer and returns
 * this, so calls chain. Build passes the current set on; the static Build reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class PlateComparatorBuilder
{
    private PlateComparisonParameters Parameters { get; set; } = new();

    public PlateComparatorBuilder CompareMaterial(bool compareMaterial)
    {
        Parameters = new PlateComparisonParameters(Parameters) { CompareMaterial = compareMaterial };
        return this;
    }

    public PlateComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new PlateComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public PlateComparatorBuilder CompareArea(bool compareArea)
    {
        Parameters = new PlateComparisonParameters(Parameters) { CompareArea = compareArea };
        return this;
    }

    public PlateComparatorBuilder CompareThickness(bool compareThickness)
    {
        Parameters = new PlateComparisonParameters(Parameters) { CompareThickness = compareThickness };
        return this;
    }

    public PlateComparator Build()
    {
        return new PlateComparator(Parameters);
    }

    /// <summary>
    /// Keys equal the property names, so {"CompareArea": false, "CompareThickness": false} turns
    /// off two flags and leaves material and position on. A null result falls back to the
    /// parameterless comparator.
    /// </summary>
    public static PlateComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<PlateComparisonParameters>(jsonNode);

        return param is not null ? new PlateComparator(param) : new PlateComparator();
    }
}
