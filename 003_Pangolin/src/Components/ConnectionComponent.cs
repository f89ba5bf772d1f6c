/*
 * A Grasshopper component that links a NorroRex model to a running NorroRex instance. Each
 * solution reads and checks the inputs. It can then send the model, start analysis and design, and
 * read beams and support points back to the outputs. It can also save an import file or run a
 * Descript file. Every step stores a caught exception in lastProblem, which HandleLastError turns
 * into runtime messages. Menu clicks set one-shot flags and expire the solution. A button drawn
 * under the component picks the active model, which selects the pipe ConnectionHandler talks to
 * and is saved with the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorroRex.Serialization;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Connection;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using Pangolin.Util;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;
using static DalraVan.Serialization.DBSerializer;
using DalraVan.Serialization.Diff.Diffs;
using DalraVan.Serialization.Errors;
using ModelObject = DalraVan.ModelObjects.General.ModelObject;
using Strings = Pangolin.Resources.Strings.General.Connection;
using TimeoutException = System.TimeoutException;

namespace Pangolin.Components
{
    /// <summary>
    /// Inputs are read by index in SolveInstance, so the order set in RegisterInputParams is a
    /// contract with InputsAreValid.
    /// </summary>
    public class ConnectionComponent : Components.General.CSComponent
    {
        /// <summary>
        /// One-shot requests from the context menu. A handler sets the flag and expires the
        /// solution; SolveInstance acts on it and clears it in its finally block, so one click
        /// triggers one run.
        /// </summary>
        private bool sendOverrideFromGUI;
        private bool saveFileOverrideFromGUI;
        private bool executeDescriptFromGUI;
        /// <summary>
        /// Each Execute step clears this before it starts and stores what it catches. A failed
        /// result read-back also writes here. HandleLastError only reports it and does not reset
        /// it.
        /// </summary>
        private Exception lastProblem;

        /// <summary>
        /// Persisted under KEY_NameNickFlipped by Write and restored by Read.
        /// </summary>
        protected bool NameNickFlipped;
        /// <summary>
        /// Keys for the three values that Write stores before base data; Read treats each as
        /// required.
        /// </summary>
        protected const string KEY_ActiveModelName = "CSActiveModelName";
        protected const string KEY_IsObsolete = "CSActiveModelName_IsObsolete";
        protected const string KEY_NameNickFlipped = "CSActiveModelName_NameNickFlipped";

        /// <summary>
        /// Maps a display name to a pipe name. The display name is the model file name without
        /// extension, or the full file path when that name is already taken. GetActiveModels
        /// rebuilds it, and SetActiveModel and ValidateActiveModel read it.
        /// </summary>
        private Dictionary<string, string> modelPaths = new Dictionary<string, string>();
        /// <summary>
        /// The literal "Select Active Model" means no model is chosen; ValidateActiveModel and the
        /// button's Render compare against the same text.
        /// </summary>
        private string _activeModel = "Select Active Model";

        public static Guid ComponentGuidStatic => new Guid(Strings.Component_Guid);
        public override Guid ComponentGuid => ComponentGuidStatic;
        protected override Bitmap Icon => Properties.Resources.NorrorexConnectionComponent;
        
        /// <summary>
        /// These events are assigned with "=" each time the context menu is built, so opening the
        /// menu repeatedly does not stack handlers.
        /// </summary>
        public event EventHandler OnSaveFileClicked;
        public event EventHandler OnSendPipeClicked;
        public event EventHandler OnGetOwnedObjects;
        public event EventHandler OnExecuteDescriptClicked;

        /// <summary>
        /// Setting goes through SetActiveModel without undo, so it is ignored while modelPaths is
        /// empty or the name is unchanged.
        /// </summary>
        public string ActiveModelName
        {
            get => _activeModel;
            protected set => SetActiveModel(value);
        }

        public ConnectionComponent()
            : base(Strings.Component_Name, Strings.Component_NickName,
                Strings.Component_Description, "Pangolin", "08 | I/O")
        {
        }

        /// <summary>
        /// Indices 0 to 8 in this order are what InputsAreValid reads; adding or moving an input
        /// means changing both places.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager parameterManager)
        {
            parameterManager.AddParameter(new NorroRexModelParam(), Strings.Model_Name, Strings.Model_NickName,
                Strings.Model_Description, GH_ParamAccess.item);
            // A new model input discards the previous run's error, so a stale message is not
            // reported against new data.
            parameterManager[0].SolutionExpired += (sender, args) => lastProblem = null;

            // Option inputs use list access with a single default value, so ValidateInputs can
            // detect and reject more than one value.
            parameterManager.AddBooleanParameter(Strings.LiveConnection_Name, Strings.LiveConnection_NickName,
                Strings.LiveConnection_Description, GH_ParamAccess.list, false);
            parameterManager.AddBooleanParameter(Strings.Analysis_Name, Strings.Analysis_NickName,
                Strings.Analysis_Description, GH_ParamAccess.list, false);
            parameterManager.AddBooleanParameter(Strings.Design_Name, Strings.Design_NickName,
                Strings.Design_Description, GH_ParamAccess.list, false);
            // Seconds, converted with TimeSpan.FromSeconds. The same value is passed to every pipe
            // call of a step.
            parameterManager.AddNumberParameter(Strings.Timeout_Name, Strings.Timeout_NickName,
                Strings.Timeout_Description, GH_ParamAccess.list, 300d);
            parameterManager.AddBooleanParameter(Strings.Save_Name, Strings.Save_NickName, Strings.Save_Description,
                GH_ParamAccess.list,
                false);
            parameterManager.AddTextParameter(Strings.FilePath_Name, Strings.FilePath_NickName,
                Strings.FilePath_Description,
                GH_ParamAccess.list, "");

            // Optional, so its tree can be empty; DescriptCode reads it with SingleOrDefault and
            // yields null in that case.
            var descriptParam = new DescriptParam();
            descriptParam.Optional = true;
            parameterManager.AddParameter(descriptParam, Strings.Descript_Name,
                Strings.Descript_NickName,
                Strings.Descript_Description, GH_ParamAccess.list);

            parameterManager.AddBooleanParameter(Strings.ExecuteDescript_Name, Strings.ExecuteDescript_NickName,
                Strings.ExecuteDescript_Description, GH_ParamAccess.list, false);
        }

        /// <summary>
        /// Output 0 is beams and output 1 is support points, matching the increasing index in
        /// SendResultsToOutput.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager parameterManager)
        {
            parameterManager.AddParameter(new CSBeamParam(), Strings.BeamResult_Name, Strings.BeamResult_NickName,
                Strings.BeamResult_Description, GH_ParamAccess.list);
            parameterManager.AddParameter(new CSSupportPointParam(), Strings.PointSupportResult_Name,
                Strings.PointSupportResult_NickName, Strings.PointSupportResult_Description, GH_ParamAccess.list);
        }

        /// <summary>
        /// Three independent blocks run in order: send and analyse, save, then Descript. For
        /// example, with Live Connection true and the menu's save clicked, the send block is
        /// skipped and only the save runs. With Live Connection and Save File inputs both true, the
        /// model is sent, results are read, and the file is saved in the same solution.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            try
            {
                // A failed validation stops before any pipe or file work; the finally block still
                // clears the menu flags.
                if (!ValidateInputs(dataAccess, out var inputParameters, out var model)) return;
                // The active-model check applies only to the Live Connection input. A menu send
                // with Live off uses whatever pipe ConnectionHandler currently points at.
                if (inputParameters.LiveConnection && !ValidateActiveModel()) return;

                if (inputParameters.LiveConnection || sendOverrideFromGUI)
                {
                    if (!saveFileOverrideFromGUI) //Send & Save both require the send button to be pressed whilst also updating the geometry.
                    {
                        ExecuteAnalysisOrDesign(dataAccess, inputParameters, model);
                        // Results are read back even when the send or analysis failed. A
                        // successful read leaves the earlier lastProblem in place, and a failed
                        // read replaces it.
                        SendNorroRexResultsToOutput(dataAccess, inputParameters);
                        HandleLastError();
                    }
                }

                if (inputParameters.SaveFile || saveFileOverrideFromGUI)
                {
                    // Uses the FilePath input as given; an empty path is passed through as is.
                    ExecuteSaveModel(inputParameters, model);
                    HandleLastError();
                }

                if (inputParameters.ExecuteDescript || executeDescriptFromGUI)
                {
                    // After the script runs, the outputs are refilled from NorroRex, so changes
                    // made by the Descript file appear downstream.
                    ExecuteDescript(inputParameters);
                    SendNorroRexResultsToOutput(dataAccess, inputParameters);
                    HandleLastError();
                }
            }
            finally
            {
                // Reset in finally so that an exception or early return cannot leave a flag set
                // and repeat the action on the next solution.
                sendOverrideFromGUI = false;
                saveFileOverrideFromGUI = false;
                executeDescriptFromGUI = false;
            }
        }

        private void SendNorroRexResultsToOutput(IGH_DataAccess dataAccess, InputParameters inputParameters)
        {
            // Stored like the Execute steps' failures, so HandleLastError reports a failed read-back too.
            try { SendNorroRexResultsToOutput(TimeSpan.FromSeconds(inputParameters.TimeoutSeconds), dataAccess, out _); }
            catch (Exception e) { lastProblem = e; }
        }

        /// <summary>
        /// Case order matters. FileNotFoundException derives from IOException, so it must precede
        /// the IOException case or a missing Descript file would read as "Connection broken".
        /// TimeoutException here is System.TimeoutException through the using alias.
        /// </summary>
        private void HandleLastError()
        {
            switch (lastProblem)
            {
                case DifferentObjectsWithSameGUIDException err:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        $"Error: there are different objects with the same GUID: {err.Guid}{Environment.NewLine}This problem can occure if you load in NorroRex objects from multiple sources " +
                        $"(eg from two .elrofen files, or from .elrofen and a running NorroRex");
                    break;
                case FileNotFoundException ex:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Descript file not found: " + ex.FileName);
                    break;
                case IOException ex:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Connection broken, exception message: " + ex.Message);
                    break;
                case TimeoutException ex:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Connection time-out, make sure that NorroRex is running concurrently. " +
                        Environment.NewLine +
                        "exception message: " + ex.Message);
                    break;
                // No problem was recorded, so no message is added.
                case null:
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, lastProblem.Message);
                    break;
            }
        }


        /// <summary>
        /// Saves through the document's IOController. The per-object callback does nothing, and any
        /// exception is kept for HandleLastError.
        /// </summary>
        private void ExecuteSaveModel(InputParameters inputParameters, NorroRexModel model)
        {
            ClearLastError();
            try
            {
                IOController.GetInstance(GH_DocumentRoot).SaveImportFile(model, inputParameters.FilePath
                    ,
                    (dict, obj) => { }
                );
            }
            catch (Exception e)
            {
                lastProblem = e;
            }
        }

        /// <summary>
        /// Wraps the throwing overload below so a failure is stored rather than escaping
        /// SolveInstance.
        /// </summary>
        private void ExecuteAnalysisOrDesign(IGH_DataAccess dataAccess, InputParameters inputParameters,
            NorroRexModel model)
        {
            ClearLastError();
            try
            {
                ExecuteAnalysisOrDesign(inputParameters, model);
            }
            catch (Exception e)
            {
                lastProblem = e;
            }
        }

        /// <summary>
        /// Throws FileNotFoundException itself when no usable file is given, so HandleLastError
        /// shows "Descript file not found" with the path. The path is null when no Descript input
        /// is connected.
        /// </summary>
        private void ExecuteDescript(InputParameters inputParameters)
        {
            ClearLastError();
            try
            {
                if (!inputParameters.DescriptFileIsExecutable)
                    throw new FileNotFoundException("Descript file not found.",
                        inputParameters.DescriptCode?.FilePath?.ToString());
                var timeout = TimeSpan.FromSeconds(inputParameters.TimeoutSeconds);
                // The predefined variables from the Descript input are passed with the file path
                // and the timeout.
                IOController.GetInstance(GH_DocumentRoot).ExecuteDescriptFile(timeout,
                    inputParameters.DescriptCode.FilePath, inputParameters.DescriptCode.PredefinedVariables);
            }
            catch (Exception e)
            {
                lastProblem = e;
            }
        }

        /// <summary>
        /// Sends the model first, then starts analysis if either analysis or design is requested,
        /// and starts design after that. For example, with StartDesign true and StartAnalysis
        /// false, the calls are send, StartAnalysis, StartDesign. Any exception aborts the
        /// remaining calls and reaches the caller.
        /// </summary>
        private void ExecuteAnalysisOrDesign(InputParameters inputParameters, NorroRexModel model)
        {
            var timeout = TimeSpan.FromSeconds(inputParameters.TimeoutSeconds);
            var ioController = IOController.GetInstance(GH_DocumentRoot);
            SendModelToNorroRex(model, timeout, ioController);
            if (inputParameters.StartAnalysis || inputParameters.StartDesign)
            {
                ioController.StartAnalysis(timeout);
                if (inputParameters.StartDesign)
                {
                    ioController.StartDesign(timeout);
                }
            }
        }

        /// <summary>
        /// The error log from the read is passed out to the caller.
        /// </summary>
        private static void SendNorroRexResultsToOutput(TimeSpan timeout, IGH_DataAccess dataAccess,
            out IErrorLog errors)
        {
            GetResultsFromNorroRex(timeout, out var beamResults, out var supportPointResults, out errors);
            SendResultsToOutput(dataAccess, beamResults, supportPointResults);
        }

        private static void GetResultsFromNorroRex(TimeSpan timeout, out List<BeamType> beamResults,
            out List<SupportPointType> supportPointResults, out IErrorLog errors)
        {
            // All objects come back grouped by type; only Beam and SupportPoint lists are wrapped
            // into Grasshopper types for the outputs.
            var receivedObjects = ConnectionHandler.GetObjsByType(out errors, out _, out _, _timeout: timeout);
            beamResults = receivedObjects.GetObjectList<Beam>().Select(b => new BeamType(b)).ToList();
            supportPointResults =
                receivedObjects.GetObjectList<SupportPoint>().Select(p => new SupportPointType(p)).ToList();
        }


        private static void SendResultsToOutput(IGH_DataAccess dataAccess, List<BeamType> beamResults,
            List<SupportPointType> supportPointResults)
        {
            // The incrementing index keeps the writes aligned with the output order in
            // RegisterOutputParams.
            var outputIndex = 0;
            dataAccess.SetDataList(outputIndex++, beamResults);
            dataAccess.SetDataList(outputIndex++, supportPointResults);
        }

        /// <summary>
        /// Every error becomes an Error message. Among warnings, only those of type ObjError become
        /// Warning messages, and the rest are not shown.
        /// </summary>
        private void HandleNorroRexErrors(IErrorLog errors)
        {
            foreach (var error in errors.Errors)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error.ToString());
            }

            foreach (var error in errors.Warnings)
            {
                if (error is ObjError)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, error.ToString());
                }
            }
        }

        private void SendModelToNorroRex(NorroRexModel model, TimeSpan timeout, IOController ioController)
        {
            // Uses the same no-op callback shape as the save path.
            ioController.SendThroughPipe(model, timeout,
                (dict, obj) => { }
            );
        }

        private void ClearLastError()
        {
            lastProblem = null;
        }

        /// <summary>
        /// Checks run in order: read all inputs, the Descript file, single values, then the design
        /// note. Each failure adds its own message, except a failed read, and returns false with a
        /// null model.
        /// </summary>
        private bool ValidateInputs(IGH_DataAccess dataAccess, out InputParameters inputParameters,
            out NorroRexModel validModel)
        {
            if (!InputsAreValid(dataAccess, out inputParameters))
            {
                validModel = null;
                return false;
            }

            // A Descript path that is given but missing blocks the whole solution, including send
            // and save.
            if (inputParameters.DescriptFileIsGiven && !inputParameters.DescriptFileExists)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Error: the given Descript file doesn't exist.");
                validModel = null;
                return false;
            }

            // This must run before any typed property such as StartDesign is read, because those
            // call Single(), which throws when a tree holds more than one value.
            if (!inputParameters.PrimitiveInputsAreSingleOrEmpty)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Error: multiple values for the option parameters on this component make no sense, please decide " +
                    "which should it be and only pass in that one.");
                validModel = null;
                return false;
            }

            // Only a remark; the analysis is actually forced in ExecuteAnalysisOrDesign.
            if (inputParameters.StartDesign && !inputParameters.StartAnalysis)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    "Note: Design requires analysis to be also run, startAnalysis is considered to be set to true.");
            }

            validModel = inputParameters.Model;
            return true;
        }

        /// <summary>
        /// The non-short-circuit "|" makes all nine reads happen even if an earlier one fails,
        /// while i steps from 0 to 8 in registration order.
        /// </summary>
        private static bool InputsAreValid(IGH_DataAccess dataAccess, out InputParameters inputParameters)
        {
            var i = 0;
            NorroRexModelType modelItem = null;
            if (!dataAccess.GetData(i++, ref modelItem) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Boolean> liveConnection) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Boolean> startAnalysis) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Boolean> startDesign) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Number> timeoutSeconds) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Boolean> saveFile) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_String> filePath) |
                !dataAccess.GetDataTree(i++, out GH_Structure<DescriptType> descript) |
                !dataAccess.GetDataTree(i++, out GH_Structure<GH_Boolean> executeDescript))
            {
                // Any failed read leaves the caller with no parameters at all.
                inputParameters = null;
                return false;
            }

            inputParameters = new InputParameters
            {
                ModelItem = modelItem,
                LiveConnectionTree = liveConnection,
                StartAnalysisTree = startAnalysis,
                StartDesignTree = startDesign,
                TimeoutSecondsTree = timeoutSeconds,
                SaveFileTree = saveFile,
                FilePathTree = filePath,
                DescriptTree = descript,
                ExecuteDescriptTree = executeDescript
            };

            return true;
        }

        /// <summary>
        /// Returns true when the two objects' Diff is empty and they count as the same object.
        /// Otherwise it reports one Error per differing GUID, with that entry's differences joined
        /// by newlines, and returns false.
        /// </summary>
        public static bool DuplicateGuidHandler(Action<GH_RuntimeMessageLevel, string> errorMsg,
            IModelObject a, IModelObject b)
        {
            var diffs = a.AsModelObject.Diff(b.AsModelObject);
            if (diffs.Count == 0) return true;
            foreach (var diff in diffs)
            {
                errorMsg(GH_RuntimeMessageLevel.Error,
                    $"Error: the guid {diff.Key} is used by two objects with different values.{Environment.NewLine}" +
                    $"Differences: {diff.Value.Diffs.Select(d => d.ToString()).Aggregate((aD, bD) => aD + Environment.NewLine + bD)}");
            }

            return false;
        }

        /// <summary>
        /// A valid object is added under its InstanceGuid. The same instance seen again is skipped.
        /// A different instance with an already used GUID goes to duplicateGuidHandler, and the
        /// first entry stays in the dictionary. An invalid object is only reported as a warning and
        /// is not added.
        /// </summary>
        private static void AddValidatedInnards(IModelObject modelObject, Dictionary<Guid, ISerializable> modelObjects,
            Func<IModelObject, IModelObject, bool> duplicateGuidHandler, Action<GH_RuntimeMessageLevel, string> errorReport)
        {
            if (modelObject.IsValid())
            {
                if (modelObjects.ContainsKey(modelObject.InstanceGuid))
                {
                    if (!ReferenceEquals(modelObjects[modelObject.InstanceGuid], modelObject))
                    {
                        duplicateGuidHandler(modelObjects[modelObject.InstanceGuid] as IModelObject, modelObject);
                    }
                }
                else
                {
                    modelObjects.Add(modelObject.InstanceGuid, modelObject);
                }
            }
            else
            {
                errorReport(GH_RuntimeMessageLevel.Warning,
                    $"Warning: the object with GUID {modelObject.InstanceGuid} is not valid. It will not be sent over.");
            }
        }

        /// <summary>
        /// Builds a GUID-keyed map of the model's valid objects. For each Beam, the HaunchedMember
        /// objects it holds as back-references are run through the same check, so they are included
        /// too. One reached from two beams is added once when it is the same instance.
        /// </summary>
        public static Dictionary<Guid, ISerializable> AddValidated(NorroRexModel model,
            Func<IModelObject, IModelObject, bool> duplicateGuidHandler, Action<GH_RuntimeMessageLevel, string> errorReport)
        {
            var modelObjects = new Dictionary<Guid, ISerializable>();

            foreach (var modelObject in model.AsList)
            {
                AddValidatedInnards(modelObject, modelObjects, duplicateGuidHandler, errorReport);
                if (modelObject is Beam b)
                {
                    foreach (var member in b.GetBackRefHoldersWhere<HaunchedMember>())
                    {
                        AddValidatedInnards(member, modelObjects, duplicateGuidHandler, errorReport);
                    }
                }
            }

            return modelObjects;
        }


        /// <summary>
        /// Rebinds the four events to this component's handlers each time the menu is built, then
        /// adds the menu items and the shared entries.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            OnSaveFileClicked = HandleSaveFileClicked;
            OnSendPipeClicked = HandleSendPipeClicked;
            OnGetOwnedObjects = HandleGetOwnedObjects;
            OnExecuteDescriptClicked = HandleExecuteDescriptClicked;
            Menu_AppendItem(menu, "Save ELROFEN import file.", OnSaveFileClicked);
            Menu_AppendItem(menu, "Send to NorroRex.", OnSendPipeClicked);
            Menu_AppendItem(menu, "Execute Descript", OnExecuteDescriptClicked);
            Menu_AppendItem(menu, "Synchronise owned objects with currently open NorroRex model.", OnGetOwnedObjects);
            GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
        }

        /// <summary>
        /// Runs immediately rather than through a solution; nothing happens when the component is
        /// not in a document.
        /// </summary>
        public void HandleGetOwnedObjects(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                IOController.GetInstance(GH_DocumentRoot).SynchroniseOwnedObjects();
            }
        }

        /// <summary>
        /// Sets the flag and expires the solution, so the save runs inside the next SolveInstance,
        /// which clears the flag.
        /// </summary>
        public void HandleSaveFileClicked(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                saveFileOverrideFromGUI = true;
                ExpireSolution(true);
            }
        }

        public void HandleSendPipeClicked(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                sendOverrideFromGUI = true;
                ExpireSolution(true);
            }
        }
        
        public void HandleExecuteDescriptClicked(object sender, EventArgs e)
        {
            if (GH_DocumentRoot != null)
            {
                executeDescriptFromGUI = true;
                ExpireSolution(true);
            }
        }


        /// <summary>
        /// Fails with an error while no model is chosen. Otherwise it points ConnectionHandler at
        /// the chosen model's pipe, or refreshes the listing when that name is not yet known.
        /// </summary>
        private bool ValidateActiveModel()
        {
            if (ActiveModelName == "Select Active Model")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Select an active Norrorex connection!");
                return false;
            }

            // Sends go to the pipe of the model shown; a model read back from a document is looked up once it is open.
            if (!modelPaths.ContainsKey(ActiveModelName)) GetActiveModels();
            else ConnectionHandler.PipeName = modelPaths[ActiveModelName];
            return true;
        }

        /// <summary>
        /// Each open pipe is asked for its model file. For example, if two pipes report files named
        /// Frame in different folders, the first is listed as "Frame" and the second by its full
        /// path. An error or a listing with no pipes only adds a warning.
        /// </summary>
        public void GetActiveModels()
        {
            // Cleared first so that pipes which have closed no longer appear in the list.
            modelPaths.Clear();
            // Remembered so the previous pipe can be restored when the active model is not among
            // the listed ones.
            var shownPipe = ConnectionHandler.PipeName;
            var pipeNames = ConnectionHandler.GetOpenPipeNames();
            if (pipeNames.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "No active NorroRex connections!");
            }
            foreach (var name in pipeNames)
            {
                // PipeName is global state on ConnectionHandler, and it is switched here to ask
                // each pipe for its model file.
                ConnectionHandler.PipeName = name;
                var file = ConnectionHandler.GetModelFileInfo();
                var modelName = Path.GetFileNameWithoutExtension(file);
                // A second open pipe reporting the same file name without extension, for example
                // the same model name in two folders, is listed by its full path.
                modelPaths.Add(modelPaths.ContainsKey(modelName) ? file : modelName, name);
            }
            // After the loop it points back at the pipe of the active model.
            ConnectionHandler.PipeName = modelPaths.TryGetValue(_activeModel, out var activePipe) ? activePipe : shownPipe;
        }

        /// <summary>
        /// Rebuilds the listing every time the drop-down opens. Each item captures its own model
        /// name and switches with undo.
        /// </summary>
        protected void AddActiveModelItems(ToolStripDropDown menu)
        {
            GetActiveModels();
            foreach (var modelName in modelPaths.Keys)
            {
                Menu_AppendItem(menu, modelName,
                    (s, e) => SetActiveModel(modelName, true));
            }
        }

        /// <summary>
        /// Records an undo event when asked, stores the name, and points ConnectionHandler at that
        /// model's pipe. It then refreshes the layout for the new text width and expires the
        /// solution so the component reruns against the new pipe.
        /// </summary>
        private void SetActiveModel(string modelName, bool withUndo = false)
        {
            // Returns early if the name is unchanged or no pipes have been listed.
            if (ActiveModelName == modelName || !modelPaths.Any())
            {
                return;
            }

            if (withUndo)
            {
                // Recorded before the name changes, so undo restores the previous model.
                RecordUndoEvent("ActiveModelChange");
            }

            _activeModel = modelName;
            //Should not be null as defined in getactivemodels.
        
            ConnectionHandler.PipeName = modelPaths[modelName];
            OnAttributesChanged();
            ExpireSolution(true);
        }

        public override void CreateAttributes()
        {
            m_attributes = new ConnectionComponentAttributes(this);
        }

        /// <summary>
        /// Writes the three custom keys, then the base component data.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            writer.SetString(KEY_ActiveModelName, ActiveModelName);
            writer.SetBoolean(KEY_IsObsolete, IsObsolete);
            writer.SetBoolean(KEY_NameNickFlipped, NameNickFlipped);
            return base.Write(writer);
        }

        /// <summary>
        /// Each key is required: a document missing any of them makes Read return false without
        /// calling base.Read.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            var activeModel = "";
            if (reader.TryGetString(KEY_ActiveModelName, ref activeModel))
            {
                // Kept without a pipe until the model is listed (ValidateActiveModel).
                _activeModel = activeModel;
            }
            else return false;

            var obsolete = false;
            if (reader.TryGetBoolean(KEY_IsObsolete, ref obsolete))
            {
                IsObsolete = obsolete;
            }
            else return false;

            var flipped = false;
            if (reader.TryGetBoolean(KEY_NameNickFlipped, ref flipped))
            {
                NameNickFlipped = flipped;
            }
            else return false;

            // The layout is redone so the button is sized for the restored model name.
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();
            return base.Read(reader);
        }

        /// <summary>
        /// Persisted under KEY_IsObsolete.
        /// </summary>
        protected bool IsObsolete { get; set; }
        
        /// <summary>
        /// Draws a button strip under the standard component box that shows the active model name,
        /// and opens the model list when it is clicked.
        /// </summary>
        private class ConnectionComponentAttributes : GH_ComponentAttributes
        {
            private ConnectionComponent _owner;

            /// <summary>
            /// Set in Layout; Render draws into it and RespondToMouseDown hit-tests it.
            /// </summary>
            private Rectangle ButtonBounds { get; set; }

            public ConnectionComponentAttributes(ConnectionComponent owner) : base(owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Taken from the capsule in Render. It is null before the first render, so Layout then
            /// falls back to a fixed width.
            /// </summary>
            private Font font;

            //Extend the base render method with additional button within the component box.
            protected override void Layout()
            {
                base.Layout();
                // The fallback is 72 pixels wide and 0 high, until a render supplies the font.
                var textSize = new Size(72, 0);
                if (font != null)
                {
                    textSize = TextRenderer.MeasureText(_owner.ActiveModelName, font);
                }

                var rec0 = GH_Convert.ToRectangle(Bounds);
                if (textSize.Width > rec0.Width)
                {
                    //Something went wrong that the text width is larger than the box, so update the box size with fixed height.
                    rec0.Inflate(textSize.Width - rec0.Width, 0);
                }

                // Adds at least 22 pixels of height; text 15 pixels tall still adds 22.
                rec0.Height += textSize.Height < 22 ? 22 : textSize.Height;
                var rec1 = rec0;
                // The button takes the bottom 22 pixels of the enlarged box, then shrinks 2 pixels
                // on each side, leaving an 18 pixel tall capsule.
                rec1.Y = rec1.Bottom - 22;
                rec1.Height = 22;
                rec1.Inflate(-2, -2);
                Bounds = rec0;
                ButtonBounds = rec1;
            }

            /// <summary>
            /// Draws only on the Objects channel. A black capsule marks that no model is chosen and
            /// white marks a chosen one. The capsule's font is kept for the next Layout, and the
            /// capsule is disposed after drawing.
            /// </summary>
            protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
            {
                base.Render(canvas, graphics, channel);
                if (channel == GH_CanvasChannel.Objects)
                {
                    GH_Capsule button = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds,
                        _owner.ActiveModelName == "Select Active Model"
                            ? GH_Palette.Black
                            : GH_Palette.White,
                        _owner.ActiveModelName, 2, 0);
                    font = button.Font;
                    button.Render(graphics, Selected, _owner.Locked, false);
                    button.Dispose();
                }
            }

            /// <summary>
            /// A left click inside the button opens a menu of the currently open models. The event
            /// is still passed to the base, so normal selection and dragging keep working.
            /// </summary>
            public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    {
                        ContextMenuStrip menu = new ContextMenuStrip();
                        _owner.AddActiveModelItems(menu);
                        menu.Show(sender, e.ControlLocation);
                    }
                }

                return base.RespondToMouseDown(sender, e);
            }
        }

        /// <summary>
        /// Holds the raw input trees. The typed properties flatten a tree and take its single
        /// value, so they throw on more than one value; ValidateInputs checks counts before reading
        /// them.
        /// </summary>
        private class InputParameters
        {
            public NorroRexModelType ModelItem { get; set; }
            public GH_Structure<GH_Boolean> LiveConnectionTree { get; set; }
            public GH_Structure<GH_Boolean> StartAnalysisTree { get; set; }
            public GH_Structure<GH_Boolean> StartDesignTree { get; set; }
            public GH_Structure<GH_Number> TimeoutSecondsTree { get; set; }
            public GH_Structure<GH_Boolean> SaveFileTree { get; set; }
            public GH_Structure<GH_String> FilePathTree { get; set; }
            public GH_Structure<DescriptType> DescriptTree { get; set; }
            public GH_Structure<GH_Boolean> ExecuteDescriptTree { get; set; }
            /// <summary>
            /// The unwrapped model behind the Grasshopper goo.
            /// </summary>
            public NorroRexModel Model => ModelItem.Value;
            public bool LiveConnection => LiveConnectionTree.FlattenData().Single().Value;
            public bool StartAnalysis => StartAnalysisTree.FlattenData().Single().Value;
            public bool StartDesign => StartDesignTree.FlattenData().Single().Value;
            public double TimeoutSeconds => TimeoutSecondsTree.FlattenData().Single().Value;
            public bool SaveFile => SaveFileTree.FlattenData().Single().Value;
            public string FilePath => FilePathTree.FlattenData().Single().Value;
            /// <summary>
            /// SingleOrDefault, so an empty Descript input yields null instead of throwing.
            /// </summary>
            public DescriptInfo DescriptCode => DescriptTree.FlattenData().SingleOrDefault()?.Value;
            public bool ExecuteDescript => ExecuteDescriptTree.FlattenData().Single().Value;

            /// <summary>
            /// A null tree counts as 1 through "??" and passes; a tree with two or more values
            /// fails the whole check.
            /// </summary>
            public bool PrimitiveInputsAreSingleOrEmpty => (LiveConnectionTree?.DataCount ?? 1) <= 1 &&
                                                           (StartAnalysisTree?.DataCount ?? 1) <= 1 &&
                                                           (StartDesignTree?.DataCount ?? 1) <= 1 &&
                                                           (TimeoutSecondsTree?.DataCount ?? 1) <= 1 &&
                                                           (SaveFileTree?.DataCount ?? 1) <= 1 &&
                                                           (FilePathTree?.DataCount ?? 1) <= 1 &&
                                                           (DescriptTree?.DataCount ?? 1) <= 1 &&
                                                           (ExecuteDescriptTree?.DataCount ?? 1) <= 1;

            public bool DescriptFileIsGiven => DescriptCode?.FilePath != null;
            /// <summary>
            /// False when no Descript is given, because the null DescriptCode short-circuits to the
            /// default.
            /// </summary>
            public bool DescriptFileExists => DescriptCode?.FilePath.Exists ?? false;
            /// <summary>
            /// Both conditions must hold; ExecuteDescript checks this before it calls IOController.
            /// </summary>
            public bool DescriptFileIsExecutable => DescriptFileIsGiven && DescriptFileExists;
        }
    }
}
