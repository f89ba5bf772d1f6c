/*
 * A disposable reference pairs the object it points to, Get, with the object that holds it,
 * ReferenceHolder; it can be cleared and asked for the owners of its target.
 */
using System;
using System.Collections.Generic;

namespace DalraVan.ModelObjects.General
{
    public enum eReferenceType
    {
        /// <summary>
        /// eNotSet is 0 and so the default, while eOwn and eOwnedBy carry the explicit values 5 and
        /// 8.
        /// </summary>
        eNotSet = 0, eOwn = 5, eOwnedBy = 8
    }

    public interface IModelObjectRef : IDisposable
    {
        void Clear();
        eReferenceType ReferenceType { get; }
        IModelObject Get { get; }
        IModelObject ReferenceHolder { get; }
        List<IModelObjectRef> GetOwnersOfReferencedObj();
    }
}
