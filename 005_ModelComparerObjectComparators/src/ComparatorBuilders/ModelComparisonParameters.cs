/*
 * Holds one optional parameter set per model object kind for NorroRexModelComparator.Builder. A
 * section left null gets no comparator there, so matched objects of that type always count as
 * unchanged. With no JsonProperty attributes, the JSON keys are the property names, for example
 * SupportPoint.
 */
using ModelComparer.ObjectComparators.ComparisonParameters;
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using ModelComparer.ObjectComparators.ComparisonParameters.Support;

namespace ModelComparer.ObjectComparators.ComparatorBuilders;

public class ModelComparisonParameters
{
    public PlateComparisonParameters? Plates { get; set; }
    public BeamComparisonParameters? Beams { get; set; }
    public NodeLoadComparisonParameters? PointLoads { get; set; }
    public LineLoadComparisonParameters? LineLoads { get; set; }
    public UniformSurfaceLoadComparisonParameters? UniformSurfaceLoads { get; set; }
    public LinearSurfaceLoadComparisonParameters? LinearSurfaceLoads { get; set; }
    public SupportPointComparisonParameters? SupportPoint { get; set; }
}
