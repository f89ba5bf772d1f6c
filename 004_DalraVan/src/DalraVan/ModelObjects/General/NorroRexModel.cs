using NorroRex.Serialization;
using DalraVan.ModelObjects.General.NorroRexModelHelpers;
using DalraVan.ModelObjects.General.Portions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// Class reprenting an entire NorroRex model, containing all of the @ModelObjects and their corresponding relations
    /// </summary>
    public class NorroRexModel : IEnumerable<KeyValuePair<Type, List<ModelObject>>>, INorroRexModel, IDisposable
    {

        /// <summary>
        /// Ordinary objects grouped by their exact runtime type; the two singletons are kept
        /// outside this dictionary.
        /// </summary>
        private Dictionary<Type, List<ModelObject>> Model { get; set; }

        /// <summary>
        /// Guids of every added object, singletons included; used to reject duplicates and to check
        /// membership on removal.
        /// </summary>
        private HashSet<Guid> ModelObjectGUIDs;

        public bool IsValid
        {
            get
            {
                return SystemModelObject.IsValid() && GlobalSettingsObject.IsValid();
            }
        }

        public string? Name { get; set; }

        public Guid ModelGuid
        {
            get
            {
                return SystemModelObject.ModelGuid;
            }
        }


        /// <summary>
        /// @Singleton to store the model's @SystemModelObject
        /// </summary>
        public SystemModelObject SystemModelObject { get; private set; } = new SystemModelObject();

        /// <summary>
        /// @Singleton to store the model's Settings
        /// </summary>
        public GlobalSettingsObject GlobalSettingsObject { get; private set; } = new GlobalSettingsObject();

        public IReadOnlyDictionary<Type, List<ModelObject>> AsDictionary => ModelAsDictionary();

        /// <summary>
        /// Returns the entire model as a read only @Dictionary 
        /// </summary>
        /// <returns></returns>
        public IReadOnlyDictionary<Type, List<ModelObject>> ModelAsDictionary()
        {
            Dictionary<Type, List<ModelObject>> asDict = new Dictionary<Type, List<ModelObject>>();
            // Types whose list has become empty after removals are left out.
            foreach (var item in Model.Where(item => item.Value.Count != 0))
            {
                asDict.Add(item.Key, item.Value);
            }
            return asDict;
        }

        /// <summary>
        /// Returns the entire model as a read only @List 
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<ModelObject> AsList => ModelAsList();

        private IReadOnlyList<ModelObject> ModelAsList()
        {
            var list = Model.Values.SelectMany(x => x).ToList();

            // The singletons are appended last, so every list view contains them even when nothing
            // was added.
            list.Add(GlobalSettingsObject);
            list.Add(SystemModelObject);

            return list;
        }

        public void SetOwnerGuidForAllObjects(Guid guid, bool recursive = false)
        {
            // Only objects in the dictionary are updated; the settings and system singletons keep
            // their owner guid.
            foreach (var kvp in Model)
            {
                foreach (var model in kvp.Value)
                {
                    model.SetOwnerGuid(guid, recursive);
                }
            }
        }

        /// <summary>
        /// Default @Constructor
        /// </summary>
        public NorroRexModel()
        {
            Model = new Dictionary<Type, List<ModelObject>>();
            ModelObjectGUIDs = new HashSet<Guid>();

            FixHangingPortionItems();
        }

        /// <summary>
        /// Constructor that adds one object to itself
        /// </summary>
        /// <param name="object"></param>
        public NorroRexModel(ModelObject @object)
        {
            Model = new Dictionary<Type, List<ModelObject>>();
            ModelObjectGUIDs = new HashSet<Guid>();

            this.Add(@object);

            FixHangingPortionItems();
        }

        /// <summary>
        /// Constructor that adds a list of objects to itself
        /// </summary>
        /// <param name="modelObjectList"></param>
        public NorroRexModel(IEnumerable<ModelObject> modelObjectList)
        {
            Model = new Dictionary<Type, List<ModelObject>>();
            ModelObjectGUIDs = new HashSet<Guid>();
            modelObjectList.ToList().ForEach(@object => this.Add(@object));

            FixHangingPortionItems();
        }

        /// <summary>
        /// Adds a object to this @NorroRexModel
        /// </summary>
        /// <param name="object"></param>
        public void Add(ModelObject @object)
        {
            // A second object with an already-known guid is ignored, even if it is a different
            // instance.
            if (ModelObjectGUIDs.Contains(@object.InstanceGuid))
            {
                // Do not add the same object multiple times!
                return;
            }

            Type type = @object.GetType();

            // An added system or settings object replaces the current singleton instead of joining
            // a list.
            if (type == typeof(SystemModelObject))
            {
                SystemModelObject = (SystemModelObject)@object;
                ModelObjectGUIDs.Add(@object.InstanceGuid);
                return;
            }

            if (type == typeof(GlobalSettingsObject))
            {
                GlobalSettingsObject = (GlobalSettingsObject)@object;
                ModelObjectGUIDs.Add(@object.InstanceGuid);
                return;
            }


            // Lookup is by exact type, so a subclass is stored under its own key and is not
            // returned by GetObjectList of its base type.
            if (!Model.ContainsKey(type))
            {
                Model.Add(type, new List<ModelObject>());
            }

            Model[type].Add(@object);
            ModelObjectGUIDs.Add(@object.InstanceGuid);
        }

        /// <summary>
        /// Adds a List of Model Objects to the all object list.
        /// </summary>
        /// <param name="objects"></param>
        public void Add(IEnumerable<ModelObject> objects)
        {
            objects.ToList().ForEach(@object => Add(@object));
        }

        public void Add(INorroRexModel other)
        {
            Add(other.AsList.ToList());
        }

        /// <summary>
        /// Returns an IEnumerator to the underlying Model @Dictionary
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<Type, List<ModelObject>>> GetEnumerator()
        {
            return Model.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Model.GetEnumerator();
        }

        /// <summary>
        /// Returns all objects of a certain type that has been added to this @NorroRexModel
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IReadOnlyList<T> GetObjectList<T>() where T : IModelObject
        {

            // An unknown type gives a new empty list rather than null.
            if (!Model.TryGetValue(typeof(T), out List<ModelObject> objects))
            {
                return new List<T>();
            }

            return objects.Cast<T>().ToList();
        }

        /// <summary>
        /// Returns all objects of a certain type that has been added to this @NorroRexModel
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<ModelObject> GetObjectList(Type objectType)
        {

            if (!Model.TryGetValue(objectType, out List<ModelObject> objects))
            {
                return new List<ModelObject>();
            }

            // This returns the live internal list, so callers changing it change the model without
            // updating the guid set.
            return objects;
        }

        /// <summary>
        /// The number of Model Object Types in this @NorroRexModel
        /// </summary>
        public int ObjectTypesCount { get => Model.Count; }

        /// <summary>
        /// Loops through all objects in the model, and make sure that their portion values are pointing to an existing portion
        /// </summary>
        public void FixHangingPortionItems()
        {
            NorroRexModelPortionFolderHandler.FixHangingPortionItems(this);
        }

        /// <summary>
        /// Removes the object, cascades to objects whose back reference property points at it, then
        /// strips back references held by it from everything left.
        /// </summary>
        public void Remove(ModelObject @object, bool collect = true)
        {
            if (Model is null)
            {
                return;
            }
            if (collect)
            {
                // References are gathered once at the top call; recursive calls pass false so the
                // gathering is not repeated for each cascaded object.
                NorroRexModelReferenceHandler.CollectAndAddModelObjectReferences(this);
            }

            // The guid check also stops cycles in the cascade, because the guid is removed before
            // recursing.
            if (@object is null || !ModelObjectGUIDs.Contains(@object.InstanceGuid))
            {
                return;
            }

            // Singletons are never in the dictionary, so removing one returns here and leaves it
            // in place.
            if (!Model.TryGetValue(@object.GetType(), out List<ModelObject> objects))
            {
                return;
            }

            objects.Remove(@object);
            ModelObjectGUIDs.Remove(@object.InstanceGuid);
            // Copied with ToList because the cascade below changes back references while they are
            // being walked.
            foreach (var backRef in @object.BackRefs.ToList())
            {
                var props = backRef.GetType().GetProperties();
                foreach (var item in props)
                {
                    if (item.GetValue(backRef) == @object)
                    {
                        Remove((ModelObject)backRef.ReferenceHolder, collect: false);
                    }
                }
            }

            // AsList still holds the singletons, so their back references to the removed object
            // are cleared as well.
            foreach (var obj in AsList)
            {
                foreach (var backRef in obj.BackRefs.ToList())
                {
                    if (backRef.ReferenceHolder.Equals(@object))
                    {
                        obj.RemoveBackReference(backRef);
                    }
                }
            }
            
            @object.Dispose();
        }

        public void Dispose()
        {
            foreach (var item in AsList)
            {
                item.Dispose();
            }
        }
    }
}
