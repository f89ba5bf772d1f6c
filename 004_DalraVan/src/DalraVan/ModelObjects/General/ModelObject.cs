/*
 * Base for model objects linked into a two-way reference graph. A reference object adds itself to
 * its holder's outgoing list when it is constructed. Each Set files the reference in the target's
 * back-reference table under its reference type and the holder's runtime type. It also subscribes
 * the reference to the target's ValueChanged, so target changes surface as change events of the
 * reference. Reference lists hold one such reference per slot, and VisitTree and owner GUID
 * propagation walk targets and back-reference holders with a visited set so cycles end; Dispose
 * detaches links in both directions, and the nested proxies build instances during
 * deserialization, copying GUIDs, dynamic attributes and a layer onto the result.
 */
using NorroRex.Serialization;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// Model object that tracks both the references it holds and the references pointing at it; a
    /// reference is registered here when it is created with an instance as its holder.
    /// </summary>
    public abstract class ModelObject : ISerializable, IModelObject, IDisposable
    {
        /// <summary>
        /// Maps for each eReferenceType a reference holder dictionary which maps for each reference holding type the actual references to models objects of that reference type.
        /// </summary>
        private readonly Dictionary<eReferenceType, Dictionary<Type, List<IModelObjectRef>>> _backRefs =
            new Dictionary<eReferenceType, Dictionary<Type, List<IModelObjectRef>>>();
        /// <summary>
        /// Outgoing references in creation order; filled by the ModObjRef constructor and pruned by
        /// ModObjRefList removals and Dispose, but not by ModObjRef.Clear, so a cleared reference
        /// stays listed with a null target.
        /// </summary>
        private readonly List<IModelObjectRef> _refs = new List<IModelObjectRef>();
        /// <summary>
        /// Dynamic attribute proxies by name; DeserializerFunc replaces this dictionary with the
        /// proxy's own instance.
        /// </summary>
        private Dictionary<string, IAttrProxy> _dynamicAttrs = new Dictionary<string, IAttrProxy>();
        /// <summary>
        /// Identity GUID, generated by InitGUIDs and replaceable through the public setter, as
        /// CSModelObjectPOCProxy does with serialized values.
        /// </summary>
        private Guid instanceGuid;
        /// <summary>
        /// GUID of the owning object; Guid.Empty means none is set, and SetOwnerGuid can push a
        /// value through the ownership graph.
        /// </summary>
        private Guid ownerGuid;

        protected ModelObject()
        {
            InitGUIDs();
            // One inner dictionary per reference type value. RemoveBackReference may drop an entry,
            // so lookups use TryGetValue.
            foreach (var refType in Enum.GetValues(typeof(eReferenceType)).Cast<eReferenceType>())
                _backRefs.Add(refType, new Dictionary<Type, List<IModelObjectRef>>());
        }

        /// <summary>
        /// Returns the live dictionary, so callers adding entries change this object's attributes
        /// directly.
        /// </summary>
        public Dictionary<string, IAttrProxy> DynamicAttrs => _dynamicAttrs;

        public abstract bool IsValid();

        public abstract void Serialize(ISerializer serializer);

        /// <summary>
        /// Read-only wrapper over _refs that reflects later additions and removals rather than a
        /// snapshot.
        /// </summary>
        public IReadOnlyList<IModelObjectRef> Refs => _refs.AsReadOnly();

        /// <summary>
        /// Flattens every reference type and holder type into one lazy sequence; callers that
        /// dispose or retarget references while iterating need a copy, as Dispose takes with
        /// ToList.
        /// </summary>
        public IEnumerable<IModelObjectRef> BackRefs => _backRefs.SelectMany(kv => kv.Value).SelectMany(kv => kv.Value);

        /// <summary>
        /// Returns the back references of one reference type across all holder types, or an empty
        /// sequence when RemoveBackReference has dropped that type's entry.
        /// </summary>
        public IEnumerable<IModelObjectRef> GetBackRefsWhere(eReferenceType referenceType) =>
            _backRefs.TryGetValue(referenceType, out var typeDict)
                ? typeDict.SelectMany(kv => kv.Value)
                : Enumerable.Empty<IModelObjectRef>();

        /// <summary>
        /// Filters the back references of all reference types into a new list, so the caller can
        /// retarget references afterwards without disturbing an enumeration.
        /// </summary>
        public List<IModelObjectRef> GetBackRefsWhere(Func<IModelObjectRef, bool> predicate)
        {
            var res = new List<IModelObjectRef>();
            foreach (var backRef in BackRefs)
                if (predicate(backRef))
                    res.Add(backRef);
            return res;
        }

        /// <summary>
        /// First narrows the holder-type keys to those assignable to T, skipping lists of unrelated
        /// holders without reading their entries, then applies the predicate and keeps holders that
        /// are T; all reference types are searched.
        /// </summary>
        public List<T> GetBackRefHoldersWhere<T>(Func<IModelObjectRef, bool> predicate) where T : IModelObject
        {
            var res = new List<T>();
            var backRefHolders = _backRefs.SelectMany(kv => kv.Value).Where(kv => (typeof(T)).IsAssignableFrom(kv.Key))
               .SelectMany(kv => kv.Value);
            foreach (var backRef in backRefHolders)
                if (predicate(backRef))
                    if (backRef.ReferenceHolder is T t)
                        res.Add(t);
            return res;
        }

        /// <summary>
        /// Scans outgoing references in order; references whose target is null or not a T are
        /// skipped even when the predicate accepts them.
        /// </summary>
        public List<T> GetReferencedObjsWhere<T>(Func<IModelObjectRef, bool> predicate) where T : IModelObject
        {
            var res = new List<T>();
            foreach (var r in Refs)
                if (predicate(r))
                    if (r.Get is T t)
                        res.Add(t);
            return res;
        }

        /// <summary>
        /// With the default eOwnedBy it returns holders of type T that point here by eOwnedBy;
        /// eNotSet works as a wildcard over all reference types rather than selecting only untyped
        /// references.
        /// </summary>
        public List<T> GetBackRefHoldersWhere<T>(eReferenceType referenceType = eReferenceType.eOwnedBy)
            where T : IModelObject
        {
            List<T> res = new List<T>();
            if (referenceType == eReferenceType.eNotSet) // return all back refs.
            {
                var backRefHolders = _backRefs.SelectMany(kv => kv.Value.SelectMany(typeKv => typeKv.Value));
                foreach (var backRef in backRefHolders)
                    if (backRef.ReferenceHolder is T t)
                        res.Add(t);
            }
            else
            {
                // An entry pruned by RemoveBackReference leads to an empty result.
                if (_backRefs.TryGetValue(referenceType, out Dictionary<Type, List<IModelObjectRef>> typeToBackRefDict))
                {
                    // Keys are runtime holder types, so a holder of a derived class is found when
                    // T is its base class or an interface it implements.
                    var backRefHolders = typeToBackRefDict.Where(kv => (typeof(T)).IsAssignableFrom(kv.Key))
                       .SelectMany(kv => kv.Value);
                    foreach (var backRef in backRefHolders)
                        if (backRef.ReferenceHolder is T t)
                            res.Add(t);
                }
            }
            return res;
        }

        /// <summary>
        /// Forward counterpart of GetBackRefHoldersWhere, again with eNotSet as a wildcard; a
        /// holder with two matching references to the same target yields that target twice.
        /// </summary>
        public List<T> GetReferencedObjsWhere<T>(eReferenceType referenceType = eReferenceType.eOwnedBy)
           where T : IModelObject
        {
            var res = new List<T>();
            foreach (var r in Refs)
                if (referenceType == eReferenceType.eNotSet || r.ReferenceType == referenceType)
                    if (r.Get is T t)
                        res.Add(t);
            return res;
        }

        /// <summary>
        /// Visits in depth first order up front reference targets, afterwards back reference holders.
        /// Afterwards visits the root object.
        /// </summary>
        public static List<TResult> VisitTree<TResult>(ModelObject rootObject, Func<IModelObject, TResult> visitor,
           eReferenceType backRefsOfType= eReferenceType.eOwnedBy, HashSet<ModelObject> exclude = null)
        {
            // The same exclude set travels through every recursive call and doubles as the visited
            // set, so an object reached along two paths or through a cycle is visited once; a
            // caller-supplied set also suppresses its objects and is filled with everything
            // visited.
            exclude = exclude == null ? new HashSet<ModelObject>() : exclude;
            var result = new List<TResult>();
            if (rootObject == null)
                return result;
            if (exclude.Contains(rootObject))
                return result;
            // Marking the root before descending is what stops a cycle, such as A holding a
            // reference to B while B holds one to A, from recursing forever.
            exclude.Add(rootObject);
            // Targets are visited first; a null target passes null down, which returns an empty
            // list. Example: root R refers to A, and B holds an eOwnedBy reference to R; the
            // result is visit(A), visit(B), visit(R).
            foreach (var r in rootObject.Refs)
                if (!exclude.Contains(r.Get))
                    result.AddRange(VisitTree(r.Get?.AsModelObject, visitor, backRefsOfType, exclude));
            // Outgoing references of every type are followed, but upward only back references of
            // backRefsOfType.
            foreach (var r in rootObject.GetBackRefsWhere(backRefsOfType))
                if (!exclude.Contains(r.ReferenceHolder))
                    result.AddRange(VisitTree(r.ReferenceHolder.AsModelObject, visitor, backRefsOfType, exclude));
            // The visitor runs after the object's subtree, giving post-order results with each
            // object after what it reaches.
            result.Add(visitor(rootObject));
            return result;
        }

        /// <summary>
        /// Visits several roots with one shared exclude set, so an object reachable from two roots
        /// appears only under the first root that reaches it.
        /// </summary>
        public static List<TResult> VisitTree<TResult>(IEnumerable<ModelObject> rootObjects, Func<IModelObject, TResult> visitor,
           eReferenceType backRefsOfType = eReferenceType.eOwnedBy, HashSet<ModelObject> exclude = null)
        {
            exclude = exclude == null ? new HashSet<ModelObject>() : exclude;
            // The capacity is a guess of ten results per root and affects only allocation; Count()
            // may enumerate rootObjects an extra time.
            var result = new List<TResult>(rootObjects.Count() * 10);
            foreach (var rootObj in rootObjects)
                result.AddRange(VisitTree(rootObj, visitor, backRefsOfType, exclude));
            return result;
        }

        /// <summary>
        /// Removes a reference from this target's table under its reference type and its holder's
        /// runtime type, then prunes the holder-type entry and the reference-type entry once they
        /// become empty; an unknown reference changes nothing.
        /// </summary>
        public void RemoveBackReference(IModelObjectRef modelObjectRef)
        {
            var referenceType = modelObjectRef.ReferenceType;
            var referenceHolderType = modelObjectRef.ReferenceHolder?.GetType();
            // A reference without a holder has no key to be filed under, so there is nothing to
            // remove.
            if (referenceHolderType == null)
                return; // nothing to do
            if (_backRefs.TryGetValue(referenceType, out var backRefTypesDict))
            {
                if (backRefTypesDict.TryGetValue(referenceHolderType, out var modelObjectRefList))
                {
                    modelObjectRefList.Remove(modelObjectRef);
                    if (modelObjectRefList.Count == 0)
                        backRefTypesDict.Remove(referenceHolderType);
                }
                // An empty reference type entry is removed; GetBackRefsWhere(eReferenceType) and
                // ModObjRef.Set handle a missing entry.
                if (backRefTypesDict.Count == 0)
                    _backRefs.Remove(referenceType);
            }
        }

        /// <summary>
        /// Each ModObjRef pointing at this object subscribes while it targets it, so raising this
        /// notifies those references.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Replaces a null sender with this object and null args with EventArgs.Empty before
        /// raising.
        /// </summary>
        protected virtual void OnValueChanged(object sender = null, EventArgs args = null)
        {
            ValueChanged?.Invoke(sender == null ? this : sender, args == null ? EventArgs.Empty : args);
        }

        /// <summary>
        /// Called by the constructor, so each new instance starts with a unique InstanceGuid and an
        /// empty OwnerGuid.
        /// </summary>
        protected void InitGUIDs()
        {
            InstanceGuid = Guid.NewGuid();
            OwnerGuid = Guid.Empty;
        }

        /// <summary>
        /// The setter is protected, so code outside ModelObject and its derived types changes the
        /// owner through SetOwnerGuid.
        /// </summary>
        [CustomSerializedName("OwnerGuid")]
        public virtual Guid OwnerGuid
		{
			get => ownerGuid;
			protected set => ownerGuid = value;
		}

		[CustomSerializedName("InstanceGuid")]
		public virtual Guid InstanceGuid 
		{ 
			get => instanceGuid;
			set => instanceGuid = value;
		}

        /// <summary>
        /// References point to the object itself rather than to its GUID, so links stay intact;
        /// only GUID-based comparisons such as DynamicModObjRef.ValueEquals see the change.
        /// </summary>
        public void ResetInstanceGuid()
        {
            InstanceGuid = Guid.NewGuid();
        }

        /// <summary>
        /// With recursive, the owner also goes to objects this one owns exclusively and to holders
        /// referencing it by eOwnedBy; the visited set is seeded with this object so the walk does
        /// not come back to it.
        /// </summary>
        public void SetOwnerGuid(Guid ownerGuid, bool recursive = false)
        {
            OwnerGuid = ownerGuid;
            if (recursive)
                SetOwnerGuidRecursiveDerived(ownerGuid, new HashSet<ModelObject>() {this});
        }

        /// <summary>
        /// Overridable propagation step; alreadyDone carries the visited objects across the whole
        /// walk.
        /// </summary>
        protected virtual void SetOwnerGuidRecursiveDerived(Guid ownerGuid, HashSet<ModelObject> alreadyDone)
        {
            OwnerGuid = ownerGuid;
            // A target referenced by eOwn from more than one holder is skipped, so shared objects
            // keep their owner; a null target counts zero owners and is skipped too. Example: if C
            // is owned by eOwn from A and from B, the count is 2 and C is left alone.
            foreach (var r in Refs)
                if (r.ReferenceType == eReferenceType.eOwn && r.GetOwnersOfReferencedObj().Count == 1)
                    SetOwnerGuidRecursive(ownerGuid, r.Get.AsModelObject, alreadyDone);
            // Holders that reference this object by eOwnedBy are treated as owned by it and
            // receive the same owner.
            if (_backRefs.TryGetValue(eReferenceType.eOwnedBy, out Dictionary<Type, List<IModelObjectRef>> typeDict))
            {
                var backRefs = typeDict.SelectMany(kv => kv.Value);
                foreach (var modelObjRef in backRefs)
                    SetOwnerGuidRecursive(ownerGuid, modelObjRef.ReferenceHolder.AsModelObject, alreadyDone);
            }
        }

        /// <summary>
        /// Marks the target as done before recursing into it, which lets cycles in the ownership
        /// graph end; null targets are ignored.
        /// </summary>
        protected static void SetOwnerGuidRecursive(Guid ownerGuid, ModelObject target, HashSet<ModelObject> alreadyDone)
        {
            if (target != null && !alreadyDone.Contains(target))
            {
                target.OwnerGuid = ownerGuid;
                alreadyDone.Add(target);
                target.SetOwnerGuidRecursiveDerived(ownerGuid, alreadyDone);
            }
        }

        public void Dispose()
        {
            // Drops every subscriber, including the forwarding handlers of references held
            // elsewhere that still target this object.
            ValueChanged = null;
            // References and back references are disposed before the collections are cleared;
            // disposing a reference detaches it from its target, so back references are iterated
            // over a copy.
            foreach (var r in Refs)
                r.Dispose();
            // For a ModObjRef, disposal detaches it from this object, but it stays in its holder's
            // Refs with its target field still set.
            foreach (var backRef in BackRefs.ToList())
                backRef?.Dispose();
            _refs.Clear();
            _backRefs.Clear();
            // Reference fields disposed here were already detached by the loop above, so their
            // second removal from the target finds nothing to remove.
            DisposeAllMembersWithReflection(this);
        }

        /// <summary>
        /// Disposes the value of each field on the runtime type whose declared type implements
        /// IDisposable, which includes ModObjRef and ModObjRefList fields.
        /// </summary>
        private static void DisposeAllMembersWithReflection(object target)
        {
            if (target == null)
                return;
            var disposableMembers = from x in target.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public )
                        where x.FieldType.GetInterfaces().Contains(typeof(IDisposable))
                        select x;
            foreach (var disposableInterface in disposableMembers)
            {
                // Null field values are skipped, and the field stays assigned after disposal.
                IDisposable toDispose = (IDisposable)disposableInterface.GetValue(target);
                toDispose?.Dispose();
            }
        }

        /// <summary>
        /// Excluded from serialization because it returns this same instance.
        /// </summary>
        [DontSerialize]
        public ModelObject AsModelObject => this;

        /// <summary>
        /// State shared by single references and reference lists: the holder and the reference
        /// type, both fixed at construction.
        /// </summary>
        public abstract class ModObjRefBase<T> where T : class, IModelObject
        {
            protected readonly ModelObject _referenceHolder;

            public ModelObject ReferenceHolder => _referenceHolder;

            public eReferenceType ReferenceType { get; }

            public ModObjRefBase(ModelObject referenceHolder, eReferenceType referenceType)
            {
                _referenceHolder = referenceHolder;
                ReferenceType = referenceType;
            }

            public override string ToString()
            {
                return "Reference held by: " + _referenceHolder?.ToString();
            }
        }

        /// <summary>
        /// Single reference from a holder to a target of type T; Set keeps the target's back
        /// references and change subscription in step, and Dispose tears them down.
        /// </summary>
        public class ModObjRef<T> : ModObjRefBase<T>, IModelObjectRef, IDisposable where T : class, IModelObject
        {
            private T _referencedObject;

            public ModObjRef(ModelObject referenceHolder, eReferenceType referenceType = eReferenceType.eNotSet) :
               base(referenceHolder, referenceType)
            {
                // Registration happens for every constructed reference, even one never given a
                // target, so the holder's Refs can contain references whose Get is null.
                _referenceHolder._refs.Add(this);
            }

            /// <summary>
            /// The handler then fires on every Set and on each ValueChanged of the current target.
            /// </summary>
            public ModObjRef(ModelObject referenceHolder, EventHandler valueChangedHandler, eReferenceType referenceType = eReferenceType.eNotSet) :
               this(referenceHolder, referenceType)
            {
                if (valueChangedHandler != null)
                    this.ValueChanged += valueChangedHandler;
            }


            public T Get => _referencedObject;
            /// <summary>
            /// Explicit interface members expose the target and holder as interface types to code
            /// working with IModelObjectRef.
            /// </summary>
            IModelObject IModelObjectRef.Get => _referencedObject;
            IModelObject IModelObjectRef.ReferenceHolder => ReferenceHolder;


            /// <summary>
            /// Moves this reference from the old target's back-reference table to the new one,
            /// moves the change subscription with it, and raises ValueChanged even if the target is
            /// unchanged. Example: a holder of class Foo retargeting an eOwn reference from X to Y
            /// removes it from X's list for eOwn and Foo and adds it to Y's.
            /// </summary>
            public void Set(T value)
            {
                if (_referencedObject != null)
                {
                    var mdlObj = _referencedObject.AsModelObject;
                    // The key must match the one used when adding, the holder's runtime type; an
                    // emptied list is left in place here, unlike in RemoveBackReference.
                    if (mdlObj._backRefs.TryGetValue(ReferenceType, out var backRefDict) &&
                       backRefDict.TryGetValue(this.ReferenceHolder.GetType(), out List<IModelObjectRef> backRefList))
                        backRefList.Remove(this);
                    mdlObj.ValueChanged -= OnValueChanged;
                }
                _referencedObject = value;
                if (_referencedObject != null)
                {
                    var otherRefedObj = _referencedObject.AsModelObject;
                    // RemoveBackReference can drop the entry of a reference type, so a missing
                    // entry is created again here.
                    if (!otherRefedObj._backRefs.TryGetValue(ReferenceType, out var typeDict))
                    {
                        typeDict = new Dictionary<Type, List<IModelObjectRef>>();
                        otherRefedObj._backRefs.Add(ReferenceType, typeDict);
                    }
                    // Setting the same target twice removes and then re-adds the entry, so the
                    // list holds it once.
                    if (typeDict
                       .TryGetValue(this.ReferenceHolder.GetType(), out List<IModelObjectRef> backRefList))
                    {
                        backRefList.Add(this);
                    }
                    else
                    {
                        List<IModelObjectRef> newBackRefList = new List<IModelObjectRef>();
                        typeDict.Add(this.ReferenceHolder.GetType(), newBackRefList);
                        newBackRefList.Add(this);
                    }
                    // Forwards the target's change events, so a change of the target surfaces as
                    // ValueChanged of this reference.
                    otherRefedObj.ValueChanged += OnValueChanged;
                }
                OnValueChanged(this, EventArgs.Empty);
            }

            public event EventHandler ValueChanged;

            /// <summary>
            /// Re-raises with this reference as sender and empty args whatever the original sender
            /// was, so handlers cannot tell a target change from a Set.
            /// </summary>
            protected virtual void OnValueChanged(object sender, EventArgs eventArgs)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Detaches from the target but leaves this reference in the holder's Refs.
            /// </summary>
            public void Clear()
            {
                Set(null);
            }

            /// <summary>
            /// Owners are the eOwn back references filed on the target across all holder types; a
            /// null target gives an empty list.
            /// </summary>
            public List<IModelObjectRef> GetOwnersOfReferencedObj() =>
                Get?.AsModelObject.GetBackRefsWhere( eReferenceType.eOwn)?.ToList() ?? new List<IModelObjectRef>();

            /// <summary>
            /// Lets a reference be used where a T is expected, yielding the current target, which
            /// may be null.
            /// </summary>
            public static implicit operator T(ModObjRef<T> obj)
            {
                return obj._referencedObject;
            }

            public override string ToString()
            {
                return "RefHolder: " + ReferenceHolder.ToString() + "References: " + _referencedObject?.ToString();
            }

            /// <summary>
            /// Detaches through RemoveBackReference, which prunes empty entries, and unsubscribes;
            /// the target field and the holder's Refs entry are kept.
            /// </summary>
            public void Dispose()
            {
                ValueChanged = null;
                if (_referencedObject != null)
                {
                    var mdlObj = _referencedObject.AsModelObject;
                    mdlObj.RemoveBackReference(this);
                    mdlObj.ValueChanged -= OnValueChanged;
                }
            }
        }

        /// <summary>
        /// Untyped reference used as a dynamic attribute value; its reference type is eNotSet, so
        /// targets file it under eNotSet.
        /// </summary>
        public class DynamicModObjRef : ModObjRef<IModelObject>, IAttrProxy
        {
            public DynamicModObjRef(DynamicAttrDesc desc, ModelObject referenceHolder, IModelObject referencedObject) 
                : base(referenceHolder, eReferenceType.eNotSet)
            {
                // Set runs before Desc is assigned and before any handler can subscribe, so its
                // ValueChanged reaches no one.
                Set(referencedObject);
                Desc = desc;
            }

            public DynamicAttrDesc Desc { get; }

            object IAttrProxy.Value => Get;

            /// <summary>
            /// Returns the target's identity, or Guid.Empty without a target; failwith is not
            /// called.
            /// </summary>
            public Guid AsGuidAttr(Action<IAttrProxy> failwith) => Get?.InstanceGuid ?? Guid.Empty;

            /// <summary>
            /// Compares by instance Guid, not by object identity; a null target equals only a
            /// null target.
            /// </summary>
            public bool ValueEquals(IAttrProxy other) => other is DynamicModObjRef otherRef
               ? Get?.InstanceGuid == otherRef.Get?.InstanceGuid
               : false;

            public override string ToString()
            {
                return ReferenceHolder.ToString() + "->" + Get?.ToString();
            }
        }

        /// <summary>
        /// Dynamic attribute holding an ordered list of untyped references, each added as a
        /// DynamicModObjRef carrying the list's Desc.
        /// </summary>
        public class DynamicModObjRefList : ModObjRefList<IModelObject>, IAttrProxy
        {
            public DynamicModObjRefList(DynamicAttrDesc desc, ModelObject referenceHolder, int predefinedSize = 0)
               : base(referenceHolder, eReferenceType.eNotSet, predefinedSize)
            {
                Desc = desc;
            }

            public DynamicAttrDesc Desc {get;}

            /// <summary>
            /// The list itself is the attribute value, so readers see its live contents.
            /// </summary>
            object IAttrProxy.Value => ((IReadOnlyList<IModelObject>)this);

			/// <summary>
			/// Unlike the base Add, the new reference gets no handler, so target changes are not
			/// forwarded to this list's ValueChanged; CollectionChanged still fires with the
			/// reference as the item.
			/// </summary>
			public override void Add(IModelObject item)
			{
                ModObjRef<IModelObject> modObjRef = new DynamicModObjRef(Desc, _referenceHolder, item);
                this._modObjRefs.Add(modObjRef);
                OnCollectionChanged(modObjRef);
            }

			/// <summary>
			/// Equal when both lists have the same length and matching InstanceGuids index by
			/// index, with a null target equal only to null. Example: [A, null] equals [A2, null]
			/// when A2 carries A's GUID, but not [null, A].
			/// </summary>
			public bool ValueEquals(IAttrProxy other)
			{
                if (other is DynamicModObjRefList otherRefList)
                {
                    if (otherRefList.Count != this.Count)
                        return false;
                    for (int i = 0; i < this.Count; i++)
                    {
                        var thisGuid = this[i]?.InstanceGuid;
                        var otherGuid = otherRefList[i]?.InstanceGuid;
                        if (thisGuid != otherGuid)
                            return false;
                    }
                    return true;
                }
                return false;
			}
		}

        /// <summary>
        /// List of references from one holder, one ModObjRef per slot, presented as an IList of
        /// targets while back references and holder registration follow each add, insert and
        /// removal.
        /// </summary>
        public class ModObjRefList<T> : ModObjRefBase<T>, INotifyCollectionChanged, IDisposable, IList<T>, IReadOnlyList<T> where T : class, IModelObject
        {
            public event EventHandler ValueChanged;

            protected void OnValueChanged(object sender, EventArgs args)
            {
                ValueChanged?.Invoke(sender, args);
            }

            /// <summary>
            /// Slot references in order; each one is also in the holder's _refs.
            /// </summary>
            protected readonly List<ModObjRef<T>> _modObjRefs = new List<ModObjRef<T>>();

            /// <summary>
            /// Predefined slots are created with null targets through Add while no handlers are
            /// attached, and the assignment after them replaces rather than adds subscribers.
            /// </summary>
            public ModObjRefList(ModelObject referenceHolder, eReferenceType referenceType = eReferenceType.eNotSet, int predefinedSize = 0, EventHandler handleValueChange= null) : base(referenceHolder, referenceType)
            {
                for (int i = 0; i < predefinedSize; i++)
                    Add(null);
                ValueChanged = handleValueChange;
            }

            /// <summary>
            /// Reading converts the slot to its target; writing retargets the existing slot, which
            /// raises the slot's ValueChanged, forwarded to this list by the base Add, but not
            /// CollectionChanged.
            /// </summary>
            public T this[int index]
            {
                get => (T)_modObjRefs[index];
                set => _modObjRefs[index].Set(value);
            }

            public IReadOnlyList<T> AsReadOnlyList() => this;

            public int Count => _modObjRefs.Count;

            public bool IsReadOnly => false;

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            /// <summary>
            /// The changed item in the event args is the slot reference, not the target object.
            /// </summary>
            protected void OnCollectionChanged(ModObjRef<T> modObjRef)
            {
                this.CollectionChanged?.Invoke(this,
                   new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, modObjRef));
            }

            public virtual void Add(T item)
            {
                // The slot forwards its change events to this list; Set runs before the slot joins
                // _modObjRefs, so a handler reacting to that first event does not yet find it in
                // the list.
                var this_modObjRef = new ModObjRef<T>(_referenceHolder, OnValueChanged, this.ReferenceType);
                this_modObjRef.Set(item);
                this._modObjRefs.Add(this_modObjRef);
                OnCollectionChanged(this_modObjRef);
            }

            public void AddMultiple(IEnumerable<T> collection)
            {
                foreach (T item in collection)
                    Add(item);
            }

            /// <summary>
            /// Each slot is detached from its target and from the holder's Refs before the list is
            /// emptied, and one Reset event replaces per-item removals.
            /// </summary>
            public void Clear()
            {
                foreach (var modObjRef in _modObjRefs)
                {
                    modObjRef.Set(null);
                    _referenceHolder._refs.Remove(modObjRef);
                }

                _modObjRefs.Clear();
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            /// <summary>
            /// Compares targets by reference, since T is constrained to a class; null matches an
            /// empty slot.
            /// </summary>
            public bool Contains(T item)
            {
                foreach (var obj in _modObjRefs)
                    if (obj.Get == item)
                        return true;
                return false;
            }

            /// <summary>
            /// Copies the targets, not the slot references, through a temporary list, so the bounds
            /// checks of List.CopyTo apply.
            /// </summary>
            public void CopyTo(T[] array, int arrayIndex)
            {
                (from x in _modObjRefs
                 select x.Get).ToList().CopyTo(array, arrayIndex);
            }

            /// <summary>
            /// Yields targets lazily over the live slot list, including nulls for empty slots.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                return (from x in _modObjRefs
                        select x.Get).GetEnumerator();
            }

            public int IndexOf(T item)
            {
                for (int i = 0; i < _modObjRefs.Count; i++)
                    if (_modObjRefs[i].Get == item)
                        return i;
                return -1;
            }

            /// <summary>
            /// Retargets one slot without structural change; ReadOnlyModObjRefList forwards to
            /// this.
            /// </summary>
            public void SetRefAt(int index, T item)
            {
                _modObjRefs[index].Set(item);
            }

            /// <summary>
            /// Same steps as Add but at a position, and the event carries the index.
            /// </summary>
            public void Insert(int index, T item)
            {
                var this_modObjRef = new ModObjRef<T>(ReferenceHolder, OnValueChanged, ReferenceType);
                this_modObjRef.Set(item);
                this._modObjRefs.Insert(index, this_modObjRef);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, this_modObjRef, index));
            }

            /// <summary>
            /// Removes only the first slot whose target is item by reference; passing null removes
            /// the first empty slot.
            /// </summary>
            public bool Remove(T item)
            {
                for (int i = 0; i < _modObjRefs.Count; i++)
                {
                    var othermodObjRef = _modObjRefs[i];
                    if (othermodObjRef.Get == item)
                    {
                        // The slot leaves the holder's Refs and this list, and observers get the
                        // Remove event, before it is detached; the later Set(null) still raises
                        // ValueChanged through the slot's handler.
                        this._referenceHolder._refs.Remove(othermodObjRef);

                        _modObjRefs.Remove(othermodObjRef);
                        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, othermodObjRef, i));
                        othermodObjRef.Set(null);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Same order as Remove, by position; an out-of-range index throws at the list access
            /// before anything changes.
            /// </summary>
            public void RemoveAt(int index)
            {
                var othermodObjRef = _modObjRefs[index];
                this._referenceHolder._refs.Remove(othermodObjRef);

                _modObjRefs.RemoveAt(index);
                CollectionChanged?.Invoke(this,
                   new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, othermodObjRef, index));
                othermodObjRef.Set(null);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)((IReadOnlyList<T>)this).GetEnumerator();
            }

            public override string ToString()
            {
                return "RefHolder: " + ReferenceHolder.ToString() + "References: " +
                       string.Join(Environment.NewLine, from r in this
                        select r?.ToString());
            }

            /// <summary>
            /// Clears both events and disposes each slot, detaching it from its target; the slots
            /// stay in this list and in the holder's Refs.
            /// </summary>
            public void Dispose()
            {
                ValueChanged = null;
                CollectionChanged = null;
                foreach (var modObjRef in _modObjRefs)
                    modObjRef.Dispose();
            }
        }

        /// <summary>
        /// Read-only view over a live reference list: structural changes are blocked, but SetRefAt
        /// still retargets a slot.
        /// </summary>
        public class ReadOnlyModObjRefList<T> : ReadOnlyCollection<T> where T : class, IModelObject
        {
            private readonly Action<int, T> _setRefAtAction;
            private ModObjRefList<T> _innerModObjRefList;

            public ReadOnlyModObjRefList(ModObjRefList<T> modObjRefList) : base(modObjRefList)
            {
                _innerModObjRefList = modObjRefList;
                // The bound delegate is the one write path kept from the wrapped list.
                _setRefAtAction = modObjRefList.SetRefAt;
            }

            public void SetRefAt(int index, T obj)
            {
                this._setRefAtAction(index, obj);
            }

            public override string ToString()
            {
                return "Readonly " + _innerModObjRefList.ToString();
            }
        }

        /// <summary>
        /// Collects serialized values for a ModelObject of type T and builds the instance when
        /// asked.
        /// </summary>
        public abstract class CSModelObjectProxy<T> : IDeserializationProxy<T> where T : ModelObject
        {
            protected abstract bool IsSetDerived { get; }
            protected abstract T DeserializeDerived();

            public Type TargetType => typeof(T);

            /// <summary>
            /// Requires a non-empty InstanceGuid in addition to the derived check.
            /// </summary>
            public bool IsSet => InstanceGuid != Guid.Empty && IsSetDerived;

            /// <summary>
            /// Just forwards to the DynamicAttrs member dictionary.
            /// </summary>
            public Dictionary<string, IAttrProxy> DynamicAttrs { get; } = new Dictionary<string, IAttrProxy>();
			public Guid InstanceGuid { get; set; } = Guid.Empty;
			public Guid OwnerGuid { get; set; } = Guid.Empty;

            /// <summary>
            /// This function should be passed to the errorHandler to deserialize the model object.
            /// After creating the result, the DynamicAttrs of this derived type is forwarded to its member declared in the base class.
            /// </summary>
            private T DeserializerFunc()
            {
                T result = DeserializeDerived();
                // The object receives this proxy's dictionary instance, replacing the one its
                // constructor made, so attributes collected here become its DynamicAttrs.
                result._dynamicAttrs = DynamicAttrs;
                return result;
            }
            /// <summary>
            /// Creation runs inside errorHandler.TryDeserializing, which receives this proxy and
            /// the factory.
            /// </summary>
            public T Deserialize(IErrorHandler errorHandler)
            {
                return errorHandler.TryDeserializing(this, DeserializerFunc);
            }
        }

        /// <summary>
        /// Proxy for model types with a parameterless constructor.
        /// </summary>
        public abstract class CSModelObjectPOCProxy<T> : CSModelObjectProxy<T> where T : ModelObject, new()
        {
            /// <summary>
            /// Each read constructs a new T, so IsSetDerived and DeserializeDerived work on
            /// different instances.
            /// </summary>
            public T Value => new T();

            /// <summary>
            /// Validity is judged on a freshly constructed instance, not on data held by this
            /// proxy.
            /// </summary>
            protected override bool IsSetDerived => Value.IsValid();

            protected override T DeserializeDerived()
            {
                var value = Value;
                // The constructor gave the new object a random InstanceGuid and an empty
                // OwnerGuid; both are replaced with the proxy's values.
                value.InstanceGuid = InstanceGuid;
                value.OwnerGuid = OwnerGuid;
                return value;
            }
        }

        /// <summary>
        /// Proxy for layered model objects that assigns the layer after the derived proxy has built
        /// the object.
        /// </summary>
        public abstract class CSModelObjectLayeredProxy<T> : CSModelObjectProxy<T> where T : ModelObjectWithLayer
        {
            /// <summary>
            /// Gets the layer to which this model object holds a reference to.
            /// </summary>
            /// <returns>The referenced layer. Null is returned if no layer is associated.</returns>
            public ILayer Layer { get; set; }
            protected abstract T DeserializeLayeredDerived();
            /// <summary>
            /// Sealed so derived proxies implement DeserializeLayeredDerived and the layer
            /// assignment cannot be bypassed.
            /// </summary>
            protected sealed override T DeserializeDerived()
            {
                T deserializedObj = DeserializeLayeredDerived();
                // A null result is passed through without assigning a layer.
                if (deserializedObj != null)
                    deserializedObj.Layer = Layer;
                return deserializedObj;
            }
        }
    }
}
