/*
 * A model container exposes its system and global settings objects and a read-only list of all its
 * objects, which can also be filtered by generic or runtime type.
 */
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.General
{
    public interface INorroRexModel
    {
        SystemModelObject SystemModelObject { get; }
        GlobalSettingsObject GlobalSettingsObject { get; }
        IReadOnlyList<ModelObject> AsList { get; }

        string Name { get; }

        /// <summary>
        /// Objects can be added one at a time, as a sequence, or by taking in every object of
        /// another model; removal takes a flag choosing whether to collect.
        /// </summary>
        void Add(ModelObject @object);
        void Add(IEnumerable<ModelObject> objects);
        void Add(INorroRexModel other);
        void Remove(ModelObject @object, bool collectOrNot);
        IReadOnlyList<T> GetObjectList<T>() where T : IModelObject;
        IReadOnlyList<ModelObject> GetObjectList(Type objectType);
    }
}
