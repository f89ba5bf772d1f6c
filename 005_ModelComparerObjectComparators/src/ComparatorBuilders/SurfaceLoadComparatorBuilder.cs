/*
 * Fluent builder that, despite its class name, produces a UniformSurfaceLoadComparator from
 * UniformSurfaceLoadComparisonParameters. Each setter rebuilds the init-only set with one flag
 * assigned and returns this. Build uses the current set; the static Build reads it from JSON.
 */
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using Newtonsoft.Json;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class SurfaceLoadComparatorBuilder
{
    private UniformSurfaceLoadComparisonParameters Parameters { get; set; } = new();

    public SurfaceLoadComparatorBuilder CompareLoadIntensity(bool compareLoadIntensity)
    {
        Parameters = new UniformSurfaceLoadComparisonParameters(Parameters)
        {
            CompareLoadIntensity = compareLoadIntensity
        };
        return this;
    }

    public SurfaceLoadComparatorBuilder ComparePosition(bool comparePosition)
    {
        Parameters = new UniformSurfaceLoadComparisonParameters(Parameters) { ComparePosition = comparePosition };
        return this;
    }

    public SurfaceLoadComparatorBuilder CompareLoadCase(bool compareLoadCase)
    {
        Parameters = new UniformSurfaceLoadComparisonParameters(Parameters) { CompareLoadCase = compareLoadCase };
        return this;
    }

    public UniformSurfaceLoadComparator Build()
    {
        return new UniformSurfaceLoadComparator(Parameters);
    }

    /// <summary>
    /// The load case flag is read from the key "Compare LoadCase", with a space, while the other
    /// two keys match their property names. Null JSON gives the parameterless comparator.
    /// </summary>
    public static UniformSurfaceLoadComparator Build(string jsonNode)
    {
        var param = JsonConvert.DeserializeObject<UniformSurfaceLoadComparisonParameters>(jsonNode);

        return param is not null ? new UniformSurfaceLoadComparator(param) : new UniformSurfaceLoadComparator();
    }
}
