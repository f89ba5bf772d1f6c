/*
 * Abstract base for components that create model objects of type T and track which of them this
 * component owns. BeforeSolveInstance re-registers the component with the document's IOController
 * under its lock, then resets actualCSObjects and modifyIndex. Each SolveInstance call asks the
 * derived class for one object, stamps it with this component's InstanceGuid as owner and records
 * it. AfterSolveInstance sets modifyIndex to the number of distinct objects produced.
 * ownedCSObjects is refilled either from a model by FillOwnedObjects or from the latest solution
 * by SendActualCSObjects, and ReportDeletableObjects lists the owned entries past modifyIndex. The
 * three solve steps are sealed, so derived classes hook in only through the Derived methods.
 */
using Grasshopper.Kernel;
using Pangolin.Util;
using DalraVan.ModelObjects.General;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Pangolin.Components.General
{
    public abstract class CSObjectCreatorComponent<T> : CSComponent, IO_ModelObjectCreator, IO_ModelObjectOwner, IGHDocumentRootAware where T : IModelObject
    {
        /// <summary>
        /// Replaces the owned list with every object of type T in the model whose OwnerGuid matches
        /// this component's InstanceGuid.
        /// </summary>
        public virtual void FillOwnedObjects(NorroRexModel model)
        {
            ownedCSObjects.Clear();
            ownedCSObjects.AddRange(model.GetObjectList<T>().Where(o => o.OwnerGuid == InstanceGuid).Select(o => o.AsModelObject));
        }
        private Guid _prevInstanceGuid = Guid.Empty;
        /// <summary>
        /// This list is ordered on purpose, because ReportDeletableObjects indexes it from
        /// modifyIndex onward.
        /// </summary>
        protected readonly List<IModelObject> ownedCSObjects = new List<IModelObject>();
        /// <summary>
        /// A HashSet, so an object returned twice during one solution is counted once.
        /// </summary>
        protected readonly HashSet<IModelObject> actualCSObjects = new HashSet<IModelObject>();

        /// <summary>
        /// Between solutions this holds the count of objects from the last solution. For example, 3
        /// objects produced and 5 owned means entries 3 and 4 are reported as deletable.
        /// </summary>
        protected int modifyIndex;

        public IEnumerable<IModelObject> OwnedCSObjects => ownedCSObjects;

        public CSObjectCreatorComponent(string name, string nickName, string description, string category, string subCategory) : base(name, nickName, description, category, subCategory)
        {
        }

        protected sealed override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();
            if (GH_DocumentRoot != null)
            {
                var ioController = IOController.GetInstance(GH_DocumentRoot);
                // Remove followed by Add keeps a single entry for this component and moves it to
                // the end of the list. Both steps and the solved flag are done under the
                // controller's shared lock.
                lock (ioController.lockList)
                {
                    ioController.Components.Remove(this);
                    ioController.Components.Add(this);
                    ioController.CSComponentSolved = true;
                }
            }

            // The per-solution state is reset before the derived hook runs, so that hook always
            // starts from an empty set and an index of 0.
            actualCSObjects.Clear();
            modifyIndex = 0;
            BeforeSolveInstanceDerived();
        }

        protected virtual void BeforeSolveInstanceDerived() { }

        private static string _previousInstanceGuidKey => "PreviousInstanceGuid";

        protected sealed override void SolveInstance(IGH_DataAccess DA)
        {
            // modifyIndex is protected, so a derived class may change it during
            // SolveInstanceDerived; the saved value is restored when the result proves invalid.
            var prevModify = modifyIndex;
            var result = SolveInstanceDerived(DA);
            // A null result means the derived class produced nothing for this iteration, so
            // nothing is recorded and the output stays empty.
            if (result == null)
            {
                return;
            }
            if (!result.Value.IsValid())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Warning: created " + typeof(T).ToString() + " with following index is invalid: " + DA.Iteration.ToString());
                modifyIndex = prevModify;
                return;
            }
            result.Value.AsModelObject.SetOwnerGuid(InstanceGuid, false);
            actualCSObjects.Add(result.Value);
            DA.SetData(0, result);
        }

        protected sealed override void AfterSolveInstance()
        {
            // Counts distinct objects, so a duplicate returned twice does not push the index past
            // the unique entries.
            modifyIndex = actualCSObjects.Count;
            base.AfterSolveInstance();
            AfterSolveInstanceDerived();
        }

        protected virtual void AfterSolveInstanceDerived()
        { }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Each menu build assigns a new handler with `=`, which replaces any earlier
            // subscription instead of stacking another one.
            this.OnGetOwnedObjects = new EventHandler(this.a_GetOwnedObjects);
            Menu_AppendItem(menu, "Synchronise owned objects with currently open NorroRex model.", OnGetOwnedObjects);
            GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
        }


        public event EventHandler OnGetOwnedObjects;

        public void a_GetOwnedObjects(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                IOController.GetInstance(GH_DocumentRoot).SynchroniseOwnedObjects();
            }
        }

        public void a_SaveFileClicked(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                IOController.GetInstance(GH_DocumentRoot).SaveImportFile(null, "", null);
            }
        }

        public void a_SendPipeClicked(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                IOController.GetInstance(GH_DocumentRoot).SendThroughPipe(null, null, null);
            }
        }

        /// <summary>
        /// Appends the latest solution's objects to the caller's list and makes the same objects
        /// the owned list. Their order follows the enumeration of the HashSet.
        /// </summary>
        public void SendActualCSObjects(List<IModelObject> ghDocCSObjects)
        {
            ownedCSObjects.Clear();
            foreach (var obj in actualCSObjects)
            {
                ghDocCSObjects.Add(obj);
                ownedCSObjects.Add(obj);
            }
        }

        /// <summary>
        /// Accepts only objects produced in the latest solution; calling it twice with the same
        /// object adds it twice.
        /// </summary>
        public void TryRegisterOwnedObject(IModelObject obj)
        {
            if (actualCSObjects.Contains(obj))
            {
                ownedCSObjects.Add(obj);
            }
        }

        public void ReportDeletableObjects(List<IModelObject> ghDocDeletableCSObjects)
        {
            for (int i = modifyIndex; i < this.ownedCSObjects.Count; i++)
            {
                ghDocDeletableCSObjects.Add(ownedCSObjects[i]);
            }
        }

        public override void RemovedFromDocument(Grasshopper.Kernel.GH_Document document)
        {
            // The null-conditional operators make removal a no-op when no controller or component
            // list is available.
            IOController.GetInstance(GH_DocumentRoot)?.Components?.Remove(this);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return base.Read(reader);
        }

        /// <summary>
        /// Derived classes return the wrapped object for the current iteration, or null to skip it.
        /// The base class then checks IsValid and assigns ownership.
        /// </summary>
        protected abstract Grasshopper.Kernel.Types.GH_Goo<T> SolveInstanceDerived(IGH_DataAccess DA);

        /// <summary>
        /// Clears only the owned list; the objects of the latest solution stay in actualCSObjects.
        /// </summary>
        public void ClearOwnedObjects()
            {
                ownedCSObjects.Clear();
            }
        }
}
