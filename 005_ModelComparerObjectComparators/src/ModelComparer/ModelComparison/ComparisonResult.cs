/*
 * Five result buckets filled by NorroRexModelComparator.Compare, each starting as its own guid
 * proxy over a new empty model. Unchanged, ChangedA and Deleted receive objects from model A;
 * ChangedB and Added receive objects from model B.
 */
using DalraVan.ModelObjects.General;

namespace ModelComparer.ModelComparison;

public class ComparisonResult
{
    public NorroRexModelGuidProxy ChangedA { get; init; } = new(new NorroRexModel());
    public NorroRexModelGuidProxy ChangedB { get; init; } = new(new NorroRexModel());
    public NorroRexModelGuidProxy Unchanged { get; init; } = new(new NorroRexModel());
    public NorroRexModelGuidProxy Added { get; init; } = new(new NorroRexModel());
    public NorroRexModelGuidProxy Deleted { get; init; } = new(new NorroRexModel());
}
