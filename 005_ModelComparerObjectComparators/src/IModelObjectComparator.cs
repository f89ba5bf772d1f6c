/*
 * Contract for deciding whether two model objects count as equal.
 */
using DalraVan.ModelObjects.General;

namespace ModelComparer.ObjectComparators;

public interface IModelObjectComparator
{
    public bool AreEqual(ModelObject a, ModelObject b);
}
