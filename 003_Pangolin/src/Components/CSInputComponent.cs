using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.Parameters.General;
using DalraVan.ModelObjects.General;
using System.Collections.Generic;
using System.Linq;

namespace Pangolin.Components
{
    /// <summary>
    /// The base class of norroRex components, which output a norroRex model.
    /// </summary>
    public abstract class CSInputComponent : CSComponent
    {
        /// <summary>
        /// Forwards the display strings and tab placement unchanged to the shared component base.
        /// </summary>
        public CSInputComponent(string name, string nickName, string description, string category, string subCategory) : base(name,
             nickName,
             description,
             category,
             subCategory)
        {

        }
        /// <summary>
        /// Every derived input component outputs exactly one model parameter at index 0, which
        /// subclasses write with SetData(0, ...).
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new NorroRexModelParam());
        }

        /// <summary>
        /// Return the given objects together with their owned references and the objects referencing them, recursively.
        /// </summary>
        /// <param name="toBeChecked">The collection of objects to start from.</param>
        /// <param name="alreadyChecked">Objects already visited.</param>
        /// <returns>Collection of the given objects and the objects collected from them.</returns>
        public HashSet<IModelObject> GetRefOrOwnedBackRefObjects(IEnumerable<IModelObject> toBeChecked, ISet<IModelObject> alreadyChecked = null)
        {
            // A fresh visited set is created only at the top-level call; recursive calls share it
            // so cycles between owned and back-referencing objects terminate.
            if (alreadyChecked is null)
                alreadyChecked = new HashSet<IModelObject>();

            HashSet<IModelObject> result = new HashSet<IModelObject>();

            foreach (var item in toBeChecked)
            {
                // Each object is expanded at most once, so duplicates in the input or reached by
                // several paths appear once in the result.
                if (!alreadyChecked.Contains(item))
                {
                    alreadyChecked.Add(item);
                    result.Add(item);
                    // Follows only owned forward references, plus objects that hold any
                    // reference back to this one; forward plain references are not followed.
                    var objectsToBeChecked = item.AsModelObject.Refs.Where(r => r.ReferenceType == eReferenceType.eOwn).Select(r => r.Get).Union(item.AsModelObject.GetBackRefHoldersWhere<IModelObject>(eReferenceType.eNotSet));
                    foreach (var i in GetRefOrOwnedBackRefObjects(objectsToBeChecked, alreadyChecked))
                        result.Add(i);
                }
            }

            // Empty input yields an empty set; objects visited by an earlier call sharing the same
            // visited set are not returned again.
            return result;
        }
    }
}
