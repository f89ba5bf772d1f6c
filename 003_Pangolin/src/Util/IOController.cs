#nullable enable
using NorroRex.Serialization;
using DalraVan.Connection;
using Grasshopper.Kernel;
using Rhino;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Pangolin.Util
{
    /// <summary>
    /// A class that prepares the Grasshopper session for I/O operations, and encompasses those operations.
    /// </summary>
    public class IOController
    {
        #region Static and constant fields
        /// <summary>
        /// Dictionary of instances, that are registered to the different Grasshopper documents.
        /// </summary>
        private static readonly Dictionary<GH_Document, IOController> instances = new Dictionary<GH_Document, IOController>();
        /// <summary>
        /// Both flags are shared by every document's controller.
        /// </summary>
        private static bool s_modify = true;
        private static bool s_purge = false;

        /// <summary>
        /// Determines whether NorroRex is to perform an overwrite of the model or just delete everything and write in the new model. <br/>
        /// Overriding it to <see langword="false"/> will lead to every older input being overridden and
        /// </summary>
        public static bool Modify
        {
            get { return s_modify; }
            set
            {
                s_modify = value;
                // Turning Modify on always forces s_purge to false. Turning it off keeps the
                // earlier s_purge value.
                s_purge = !value && s_purge;
            }
        }
        #endregion

        #region Object fields
        /// <summary>
        /// Reflects whether the SendItems buttton should be enabled
        /// </summary>
        public bool liveConnection = false;
        /// <summary>
        /// The list of components inserted in the document. Essentially, one per insertion.
        /// </summary>
        public readonly List<IO_ModelObjectCreator> Components = new List<IO_ModelObjectCreator>();
        /// <summary>
        /// The list of parameters that own the components in <see cref="Components"/>. Essentially, one per insertion.
        /// </summary>
        public readonly List<IO_ModelObjectOwner> Parameters = new List<IO_ModelObjectOwner>();
        /// <summary>
        /// Not used.
        /// </summary>
        public readonly object lockList = new object();

        /// <summary>
        /// Reflects whether a new version of the model is available.
        /// </summary>
        public bool CSComponentSolved { get; set; } = false;
        /// <summary>
        /// Contains the host of the current Grasshopper document.
        /// </summary>
        public readonly GH_Document gH_Document;
        #endregion

        /// <summary>
        /// The constructor is private: get controllers through GetInstance, which keeps exactly one
        /// per document.
        /// </summary>
        private IOController(GH_Document gH_Document)
        {
            this.gH_Document = gH_Document;
            // The handler is never detached, so the controller and its document stay referenced
            // for as long as the dictionary holds them.
            gH_Document.SolutionEnd += GH_Document_SolutionEnd;
        }
        /// <summary>
        /// Actions to take once Grasshopper solution finishes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GH_Document_SolutionEnd(object sender, GH_SolutionEventArgs e)
        {
            // Sends only if the document is enabled, the live connection is on and a component has
            // flagged a new model. The flag is reset only after the send, so each flagged solution
            // triggers at most one send.
            if (gH_Document.Enabled && liveConnection && CSComponentSolved)
            {
                SendThroughPipe();
                CSComponentSolved = false;
            }
            // The geometry caches are cleared after every solution, whether or not anything was
            // sent.
            GeometryCache.ClearCaches();
        }
        /// <summary>
        /// Waits for NorroRex gadget component to synchronise owned objects in backend.
        /// </summary>
        public void SynchroniseOwnedObjects()
        {
            try
            {
                // The objects are read back from NorroRex first, so each component can claim the
                // objects it owns before the forced full re-solve below.
                NorroRexModel model = ConnectionHandler.GetObjsByType();
                foreach(IO_ModelObjectCreator modelCreator in Components)
                {
                    modelCreator.FillOwnedObjects(model);
                }
                gH_Document.NewSolution(true);
            }
            catch (IOException ioEx)
            {
                MessageBox.Show("Connection broken, exception message: " + ioEx.Message);
            }
            catch (TimeoutException timeEx)
            {
                MessageBox.Show("Connection time-out, make sure that NorroRex is running concurrently. \nexception message: " + timeEx.Message);
            }
            catch (Exception conEx)
            {
                MessageBox.Show("Exception: " + conEx.Message + "\nIf the issue persists, please report this to the developers including the following Stack trace: \n" + conEx.StackTrace);
            }
        }
        /// <summary>
        /// Gets document's <see cref="IOController"/> from a dictionary or readds it.
        /// </summary>
        /// <param name="gH_Document"></param>
        /// <returns></returns>
        public static IOController? GetInstance(GH_Document gH_Document)
        {
            // A null document gives null rather than an exception. Otherwise the controller is
            // created the first time it is asked for.
            if (gH_Document is null) return null;
            if (!instances.ContainsKey(gH_Document))
            {
                instances.Add(gH_Document, new IOController(gH_Document));
            }
            return instances[gH_Document];
        }
        /// <summary>
        /// Save all created components and their NorroRex sub-components into an import file.
        /// </summary>
        private void SaveImportFile(IEnumerable<ISerializable>? objects = null, string path = "", Action<Dictionary<Guid, ISerializable>, IModelObject>? duplicateGuidHandler = null)
        {
            // With no objects given, everything from unlocked components is saved.
            objects = objects ?? CollectActualObjects();
            NorroRexModel model = new NorroRexModel();
            foreach (ISerializable obj in objects)
            {
                // The "as" cast gives null for any item that is not a ModelObject, and that null
                // is still added.
                model.Add(obj as ModelObject);
            }
            SaveImportFile(model, path, duplicateGuidHandler);
        }
        public void SaveImportFile(NorroRexModel? model = null, string path = "", Action<Dictionary<Guid, ISerializable>, IModelObject>? duplicateGuidHandler = null)
        {
            model = model ?? new NorroRexModel(CollectActualObjects().Cast<ModelObject>().ToList());
            // An empty path opens a dialog. Cancelling leaves FileName empty, and the method
            // returns without saving.
            if (path == "")
            {
                #region: dialog for file name and location
                SaveFileDialog ofd = new SaveFileDialog();
                ofd.Title = "Save a NorroRex import file containing all NorroRex objects created in this document.";
                ofd.Filter = "NorroRex import file|*.elrofen";
                ofd.ShowDialog();
                path = ofd.FileName;
                #endregion
                if (path == "") return;
            }

            // The extension is appended whenever it differs, so a path like "model.txt" becomes
            // "model.txt.elrofen". The comparison is case-sensitive.
            if (path != "" && Path.GetExtension(path) != "." + ElroFenFile.ElroFenExtension)
            {
                path = path + "." + ElroFenFile.ElroFenExtension;
            }
            // Relative paths are resolved against the folder of the Grasshopper document file.
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(Path.GetDirectoryName(gH_Document.FilePath), path);
            }
            #region Rhino viewport preview to image rendering
            // If no preview can be captured, the file is still saved, just without an image.
            if (!TryGetPreviewPNG(out byte[]? png))
                png = null;
            #endregion

            #region IO
            ElrofenIOHandler.Save(model, path, png, differentObjsSameGuidHandler: duplicateGuidHandler);
            #endregion
        }

        public void SetOwnedObjects(IReadOnlyDictionary<Guid, ISerializable> savedObjs)
        {
            //setting guid locks
            Dictionary<Guid, IO_ModelObjectCreator> guidComponentLookup = new Dictionary<Guid, IO_ModelObjectCreator>();
            // Components are looked up by InstanceGuid. If two share a guid, the first one in
            // Components wins.
            foreach (IO_ModelObjectCreator modelObjectCreator in Components)
            {
                if (!guidComponentLookup.ContainsKey(modelObjectCreator.InstanceGuid))
                {
                    guidComponentLookup.Add(modelObjectCreator.InstanceGuid, modelObjectCreator);
                }
            }

            HashSet<IO_ModelObjectCreator> clearedComponents = new HashSet<IO_ModelObjectCreator>();
            foreach (ISerializable serializable in savedObjs.Values)
            {
                if (serializable is ModelObject modelObject && guidComponentLookup.ContainsKey(modelObject.OwnerGuid))
                {
                    IO_ModelObjectCreator modelObjectCreator = guidComponentLookup[modelObject.OwnerGuid];
                    // Each component is cleared only once, when it meets its first returned
                    // object. A component that owns none of the returned objects keeps its old
                    // owned objects.
                    if (!clearedComponents.Contains(modelObjectCreator))
                    {
                        modelObjectCreator.ClearOwnedObjects();
                        clearedComponents.Add(modelObjectCreator);
                    }
                    modelObjectCreator.TryRegisterOwnedObject(modelObject);
                }
            }
        }
        private void SendDictionaryThroughPipe(IReadOnlyList<ISerializable>? objects = null, TimeSpan? timeout = null, Action<Dictionary<Guid, ISerializable>, IModelObject>? duplicateGuidHandler = null)
        {
            #region case null
            // This path sends every unlocked object but registers no ownership from the result.
            if (objects is null)
            {
                #region purging
                // In Modify mode only the objects the components report as deletable are removed.
                // Otherwise the whole NorroRex model is wiped first.
                if (Modify)
                {
                    ConnectionHandler.DeleteObjects(CollectDeletableObjects());
                }
                else
                {
                    ConnectionHandler.DeleteAll();
                }
                #endregion
                ConnectionHandler.SendObjectsToNorroRex(CollectActualObjects().Cast<ModelObject>().ToList());
                return;
            }
            #endregion
            // shapers and re-writers
            if (Modify)
            {
                ConnectionHandler.DeleteObjects(CollectDeletableObjects());
            }
            else
            {
                ConnectionHandler.DeleteAll();
            }

            IReadOnlyDictionary<Guid, ISerializable> savedObjs;
            #region case model object dictionary with assembly structure overriden.
            // The saved objects returned by NorroRex are what ownership is rebuilt from below.
            savedObjs = ConnectionHandler.SendObjectsToNorroRex(objects.Cast<ModelObject>(), timeout, duplicateGuidHandler);

            #endregion
            SetOwnedObjects(savedObjs);
        }
        
        public void SendThroughPipe(NorroRexModel? model = null, TimeSpan? timeout = default, Action<Dictionary<Guid, ISerializable>, IModelObject>? duplicateGuidHandler = null)
        {
            // A non-null list is always passed on, so calls from here never take the null branch
            // of SendDictionaryThroughPipe.
            model = model ?? new NorroRexModel(CollectActualObjects().Cast<ModelObject>().ToList());
            SendDictionaryThroughPipe(model.AsList, timeout, duplicateGuidHandler);
        }
        /// <summary>
        /// Starts the analysis in NorroRex.
        /// </summary>
        public void StartAnalysis(TimeSpan timeout)
        {
            ConnectionHandler.StartAnalysis(timeout);
        }
        /// <summary>
        /// Starts the design in NorroRex.
        /// </summary>
        public void StartDesign(TimeSpan timeout)
        {
            ConnectionHandler.StartDesign(timeout);
        }
        /// <summary>
        /// Executes the Descript code given.
        /// </summary>
        public void ExecuteDescript(TimeSpan timeout, string? descriptCode)
        {
            ConnectionHandler.ExecuteDescript(timeout, descriptCode);
        }
        /// <summary>
        /// Executes the Descript file given.
        /// </summary>
        public void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile)
        {
            ConnectionHandler.ExecuteDescriptFile(timeout, descriptFile, new Dictionary<string, string>());
        }
        public void ExecuteDescriptFile(TimeSpan timeout, FileInfo descriptFile, Dictionary<string, string> predefinedVariables)
        {
            ConnectionHandler.ExecuteDescriptFile(timeout, descriptFile, predefinedVariables);
        }

        public static bool TryGetPreviewPNG(out byte[]? png)
        {
            // The active Rhino view is captured at 1200x1200 pixels. With no active document or
            // view the result is null, and the method returns false.
            Bitmap? image = RhinoDoc.ActiveDoc?.Views?.ActiveView?.CaptureToBitmap(new Size(1200, 1200));
            if (image is not null)
            {
                using var ms = new MemoryStream();
                image.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
                return true;
            }
            png = null;
            return false;
        }
        /// <summary>
        /// Gathers owning components.
        /// </summary>
        /// <returns></returns>
        private List<IModelObject> CollectActualObjects()
        {
            List<IModelObject> modelObjectLists = new List<IModelObject>();
            #region:initial ModelObject assembly
            foreach (IO_ModelObjectCreator component in Components)
            {
                // Locked components are skipped both when collecting what to send and when
                // collecting what to delete, so their objects in NorroRex are left as they are.
                if (component.Locked) continue;
                component.SendActualCSObjects(modelObjectLists);
            }
            #endregion
            return modelObjectLists;
        }
        /// <summary>
        /// Gathers owning components.
        /// </summary>
        /// <returns></returns>
        private List<IModelObject> CollectDeletableObjects()
        {
            List<IModelObject> modelObjectLists = new List<IModelObject>();
            #region:objects to delete
            foreach (IO_ModelObjectCreator component in Components)
            {
                // The skip must match the one in CollectActualObjects. Otherwise a locked
                // component's objects could be deleted and never sent again.
                if (component.Locked) continue;
                component.ReportDeletableObjects(modelObjectLists);
            }
            #endregion
            return modelObjectLists;
        }
        /// <summary>
        /// returns owner guids.
        /// </summary>
        /// <returns></returns>
        private List<Guid> CollectOwners()
        {
            List<Guid> owners = new List<Guid>();
            #region: Creating list of owners
            foreach (IO_ModelObjectCreator component in Components)
            {
                owners.Add(component.InstanceGuid);
            }
            #endregion
            return owners;
        }

        internal void ToggleLiveConnection()
        {
            liveConnection = !liveConnection;
        }
    }
}
