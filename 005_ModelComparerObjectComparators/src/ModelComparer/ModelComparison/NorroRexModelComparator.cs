/*
 * Compares two models object by object, pairing objects by InstanceGuid and sorting each one into
 * a bucket of a ComparisonResult. The path and stream overloads load both models through
 * ElrofenIOHandler and pass them to the model overload. That overload indexes A in a guid proxy,
 * walks B, and uses the comparator registered for the runtime type to split matched pairs into
 * unchanged and changed. The nested Builder fills the ComparatorStore from
 * ModelComparisonParameters, with one comparator per non-null section, either in code or from
 * JSON.
 */
using ModelComparer.ObjectComparators;
using ModelComparer.ObjectComparators.ComparatorBuilders;
using ModelComparer.ObjectComparators.ComparisonParameters;
using ModelComparer.ObjectComparators.ComparisonParameters.Load;
using ModelComparer.ObjectComparators.ComparisonParameters.Support;
using Newtonsoft.Json;
using DalraVan.IO;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;

namespace ModelComparer.ModelComparison;

public class NorroRexModelComparator
{
    /// <summary>
    /// Maps a runtime type to its comparator. Pairs whose type has no entry are not checked field
    /// by field and are counted as unchanged.
    /// </summary>
    private ComparatorStore Comparators { get; init; } = new();

    public NorroRexModelComparator(ComparatorStore comparators)
    {
        Comparators = comparators;
    }

    /// <summary>
    /// Leaves Comparators as the empty store from its initializer, so with this constructor every
    /// matched pair would land in Unchanged.
    /// </summary>
    private NorroRexModelComparator()
    {
    }

    /// <summary>
    /// Both files are loaded before any comparison starts, A first, since C# evaluates the
    /// arguments left to right.
    /// </summary>
    public ComparisonResult Compare(string elrofenPathA, string elrofenPathB)
    {
        return Compare(ElrofenIOHandler.LoadImportFile(elrofenPathA), ElrofenIOHandler.LoadImportFile(elrofenPathB));
    }

    public ComparisonResult Compare(MemoryStream streamA, MemoryStream streamB)
    {
        return Compare(ElrofenIOHandler.LoadImportFile(streamA), ElrofenIOHandler.LoadImportFile(streamB));
    }

    public ComparisonResult Compare(NorroRexModel a, NorroRexModel b)
    {
        var result = new ComparisonResult();

        // Matches are only recorded, so A is left as it is; whatever of A is unmatched at the end
        // has no counterpart in B and goes to Deleted.
        var indexA = new NorroRexModelGuidProxy(a);
        // Guids of A that have found a partner in B. The set drives both the duplicate check in
        // the loop and the Deleted pass at the end.
        var matched = new HashSet<Guid>();

        foreach (var objectB in b.AsList)
        {
            // A guid not in A is new in B, or it was already matched by an earlier B object
            // with the same guid.
            if (!indexA.ContainsGuid(objectB.InstanceGuid) || matched.Contains(objectB.InstanceGuid))
            {
                result.Added.Add(objectB);
            }
            else
            {
                var objectA = indexA.GetObjectByGuid(objectB.InstanceGuid);
                // A pair is formed, and the guid marked matched, only when the proxy actually
                // returns an object for it.
                if (objectA is not null)
                {
                    matched.Add(objectB.InstanceGuid);
                    // The lookup uses the exact runtime type, so a subclass of Beam, for example,
                    // finds no entry unless its own type was registered. A pair with no comparator
                    // counts as unchanged.
                    if (!Comparators.Comparators.TryGetValue(objectB.GetType(), out var comparator) ||
                        comparator.AreEqual(objectA, objectB))
                    {
                        // Unchanged keeps A's version of the object, while a differing pair puts
                        // A's side in ChangedA and B's side in ChangedB.
                        result.Unchanged.Add(objectA);
                    }
                    else
                    {
                        result.ChangedA.Add(objectA);
                        result.ChangedB.Add(objectB);
                    }
                }
            }
        }
        // Example: A holds guids 1 and 2, and B holds 2 and 3. Guid 3 went to Added, guid 2 was
        // compared and marked matched, so only A's object 1 lands in Deleted.
        result.Deleted.Add(a.AsList.Where(o => !matched.Contains(o.InstanceGuid)));

        return result;
    }

    public class Builder
    {
        /// <summary>
        /// Default setup that registers comparators for all seven sections with parameterless
        /// parameter sets. For every parameter type shown here, those defaults switch each flag on.
        /// </summary>
        public NorroRexModelComparator Build()
        {
            return Build(new ModelComparisonParameters
            {
                UniformSurfaceLoads = new UniformSurfaceLoadComparisonParameters(),
                LinearSurfaceLoads = new LinearSurfaceLoadComparisonParameters(),
                PointLoads = new NodeLoadComparisonParameters(),
                Beams = new BeamComparisonParameters(),
                Plates = new PlateComparisonParameters(),
                LineLoads = new LineLoadComparisonParameters(),
                SupportPoint = new SupportPointComparisonParameters()
            });
        }

        /// <summary>
        /// Static, so callers can build from their own settings without a Builder instance. Each
        /// non-null section adds one entry keyed by its object type, and a null section leaves that
        /// type without a comparator. Every type appears once, so Dictionary.Add never meets a
        /// duplicate key here.
        /// </summary>
        public static NorroRexModelComparator Build(ModelComparisonParameters compareOptions)
        {
            var storage = new ComparatorStore();

            if (compareOptions.Beams is not null)
                storage.Comparators.Add(typeof(Beam), new BeamComparator(compareOptions.Beams));

            if (compareOptions.PointLoads is not null)
                storage.Comparators.Add(typeof(NodeLoad), new NodeLoadComparator(compareOptions.PointLoads));

            if (compareOptions.LineLoads is not null)
                storage.Comparators.Add(typeof(LineLoad), new LineLoadComparator(compareOptions.LineLoads));

            if (compareOptions.UniformSurfaceLoads is not null)
                storage.Comparators.Add(typeof(UniformSurfaceLoad), new UniformSurfaceLoadComparator(compareOptions.UniformSurfaceLoads));

            if (compareOptions.LinearSurfaceLoads is not null)
                storage.Comparators.Add(typeof(LinearSurfaceLoad), new LinearSurfaceLoadComparator(compareOptions.LinearSurfaceLoads));

            if (compareOptions.SupportPoint is not null)
                storage.Comparators.Add(typeof(SupportPoint), new SupportPointComparator(compareOptions.SupportPoint));

            if (compareOptions.Plates is not null)
                storage.Comparators.Add(typeof(Plate), new PlateComparator(compareOptions.Plates));

            return new NorroRexModelComparator(storage);
        }

        /// <summary>
        /// Returns null when the JSON deserializes to null, as the literal null does, instead of
        /// falling back to defaults. Sections missing from the JSON stay null and so get no
        /// comparator.
        /// </summary>
        public static NorroRexModelComparator? Build(string json)
        {
            var obj = JsonConvert.DeserializeObject<ModelComparisonParameters>(json);
            return obj is null ? null : Build(obj);
        }
    }

    public class ComparatorStore
    {
        /// <summary>
        /// Being init, this lets a caller supply a whole dictionary; otherwise Builder fills the
        /// empty one in place.
        /// </summary>
        public Dictionary<Type, IModelObjectComparator> Comparators { get; init; } = new();
    }
}
