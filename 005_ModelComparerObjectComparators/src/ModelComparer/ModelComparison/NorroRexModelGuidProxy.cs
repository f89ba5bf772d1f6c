/*
 * Wraps a NorroRexModel and keeps a Guid-to-object index beside it, filled from the model's list
 * at construction. Most members forward straight to the wrapped model. Guid lookups try the index
 * first, then scan the model list and cache any hit. Adding objects updates both the model and the
 * index. Removing by Guid clears both, while removing by object touches only the model.
 */
using DalraVan.ModelObjects.General;

namespace ModelComparer.ModelComparison;

public class NorroRexModelGuidProxy : INorroRexModel
{
    private NorroRexModel Model { get; init; }

    private readonly Dictionary<Guid, ModelObject> objectsGuidStore = new Dictionary<Guid, ModelObject>();
    public NorroRexModelGuidProxy(NorroRexModel model)
    {
        Model = model;

        // Dictionary.Add throws on a repeated InstanceGuid, so a model holding two objects with
        // the same Guid cannot be wrapped.
        foreach(var o in model.AsList) {
            objectsGuidStore.Add(o.InstanceGuid, o);
        }
    }

    public SystemModelObject SystemModelObject => Model.SystemModelObject;

    public GlobalSettingsObject GlobalSettingsObject => Model.GlobalSettingsObject;

    public NorroRexModel AsModel => Model;

    public IReadOnlyList<ModelObject> AsList => Model.AsList;

    public ModelObject? GetObjectByGuid(Guid guid) {
        if (objectsGuidStore.ContainsKey(guid)) {
            return objectsGuidStore[guid];
        }

        // An index miss falls back to a linear scan, which indexes the found object so later
        // lookups hit the dictionary.
        return GetObjectByGuid(Model, guid);
    }

    private ModelObject? GetObjectByGuid(NorroRexModel model, Guid guid) {
        foreach (var obj in model.AsList) {
            if(obj.InstanceGuid == guid) {
                objectsGuidStore.Add(guid, obj);
                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks only the index and does no model scan.
    /// </summary>
    public bool ContainsGuid(Guid guid) {
        return objectsGuidStore.ContainsKey(guid);
    }



    public IReadOnlyList<ModelObject> GetObjectList(Type objectType)
    {
        return Model.GetObjectList(objectType);
    }

    public IReadOnlyList<T> GetObjectList<T>() where T : IModelObject
    {
        return Model.GetObjectList<T>();
    }

    public string Name => Model.Name;

    /// <summary>
    /// Returns a copy of the index keys, so later adds or removes do not change it.
    /// </summary>
    public IReadOnlyList<Guid> GetGuids() => objectsGuidStore.Keys.ToList();

    internal void Remove(Guid instanceGuid)
    {
        // Throws KeyNotFoundException when the Guid is not indexed.
        Remove(objectsGuidStore[instanceGuid], false); 
        objectsGuidStore.Remove(instanceGuid); 
    }

    /// <summary>
    /// Only the model changes here, so the object's Guid stays in the index.
    /// </summary>
    public void Remove(ModelObject @object, bool collectOrNot = false)
    {
        Model.Remove(@object, collectOrNot);
    }

    public void Add(ModelObject @object)
    {
        // System and global-settings objects are skipped entirely: they are neither added to the
        // model nor indexed.
        if (@object is SystemModelObject || @object is GlobalSettingsObject) return;
        Model.Add(@object);
        // The first indexed object is kept when the Guid is already present.
        if (!objectsGuidStore.ContainsKey(@object.InstanceGuid)) objectsGuidStore.Add(@object.InstanceGuid, @object);
    }
    /// <summary>
    /// The cast selects the IEnumerable overload; without it this call would resolve to itself.
    /// </summary>
    public void Add(IReadOnlyList<ModelObject> objects) => Add((IEnumerable<ModelObject>)objects);
    public void Add(INorroRexModel other) => Add(other.AsList.ToList());

    public void Add(IEnumerable<ModelObject> objects)
    {
        foreach (var o in objects) {
            Add(o);
        }
    }

}
