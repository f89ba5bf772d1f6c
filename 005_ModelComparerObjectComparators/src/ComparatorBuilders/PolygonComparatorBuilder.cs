/*
 * Fluent builder for a PolygonComparator over edges, holes and types. Each setter rebuilds the
 * init-only parameter set with one flag assigned and returns this. Build passes the set on, and
 * the static Build reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class PolygonComparatorBuilder
{
    private PolygonComparisonParameters Parameters { get; set; } = new();

    public PolygonComparatorBuilder CompareEdges(bool compareEdges)
    {
        Parameters = new PolygonComparisonParameters(Parameters) { CompareEdges = compareEdges };
        return this;
    }

    public PolygonComparatorBuilder CompareHoles(bool compareHoles)
    {
        Parameters = new PolygonComparisonParameters(Parameters) { CompareHoles = compareHoles };
        return this;
    }

    public PolygonComparatorBuilder CompareTypes(bool compareTypes)
    {
        Parameters = new PolygonComparisonParameters(Parameters) { CompareTypes = compareTypes };
        return this;
    }

    public PolygonComparator Build()
    {
        return new PolygonComparator(Parameters);
    }

    /// <summary>
    /// Keys are CompareEdges, CompareHoles and CompareTypes; missing keys leave their flags true.
    /// Null JSON gives the parameterless comparator.
    /// </summary>
    public static PolygonComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<PolygonComparisonParameters>(jsonNode);

        return param is not null ? new PolygonComparator(param) : new PolygonComparator();
    }
}
