/*
 * Reads objects of chosen types from a running NorroRex instance and outputs them as one model.
 * The user picks an open instance from a button drawn under the component: GetActiveModels scans
 * the open pipes into modelPaths, and SetActiveModel switches the shared PipeName and re-solves.
 * SolveInstance checks the type list and the Read flag, validates the active model, turns the
 * chosen types into query types, and calls GetObjsByType, reporting its log entries and connection
 * failures as runtime messages. The chosen model name is saved with the document and restored
 * without a pipe lookup.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;

using static Pangolin.Resources.Strings.General.InputComponent;
using NorroRex.Serialization.CSDBDeserialization;
using static DalraVan.Connection.ConnectionHandler;
using static DalraVan.ModelObjects.General.GlobalSettingsObject;

using Desc = DalraVan.Serialization.Desc;

using CSSerializationError = DalraVan.Serialization.Errors;
using Pangolin.DataTypes.General;

namespace Pangolin.Components
{
    /// <summary>
    /// Component, which reads objects from a running NorroRex instance.
    /// </summary>
    public class CSLiveInputComponent : CSInputComponent
    {
        /// <summary>
        /// ALL has no single-type meaning in ObjectTypeMap; it is handled separately.
        /// </summary>
        public enum NorroRexObjectTypes
        {
            /// <summary>
            /// Any list containing ALL takes the fixed query list in SolveInstance, so
            /// ObjectTypeMap is never asked for this key.
            /// </summary>
            ALL,
            Line,
            Arc,
            Polygon,
            Beam,
            Plate,
            Section,
            Release,
            Steel,
            CoatedSteel,
            Concrete,
            SupportModel,
            SupportPoint,
            SupportEdge,
            SupportPlate,
            Link,
            RigidBody,
            Diaphragm,
            StructuralGroup,
            LoadGroup,
            LoadCase,
            LoadCombination,
            NodeLoad,
            LineLoad,
            LoadTransferSurface,
            Layer,
            MassDirection,
            MassGroup,
            MassCase,
            MassCombination,
            SurfaceLoad
        }

        /// <summary>
        /// Maps user-selectable types to query types.
        /// </summary>
        public static Dictionary<NorroRexObjectTypes, Desc.ObjectType> ObjectTypeMap = new Dictionary<NorroRexObjectTypes, Desc.ObjectType>()
        {
            { NorroRexObjectTypes.Beam, Desc.ObjectType.STRUCTURAL_MEMBER},
            { NorroRexObjectTypes.Section, Desc.ObjectType.SECTION},
            { NorroRexObjectTypes.Release, Desc.ObjectType.RELEASE},
            { NorroRexObjectTypes.Steel, Desc.ObjectType.STEEL},
            { NorroRexObjectTypes.CoatedSteel, Desc.ObjectType.COATED_STEEL},
            { NorroRexObjectTypes.Concrete, Desc.ObjectType.CONCRETE},
            { NorroRexObjectTypes.SupportModel, Desc.ObjectType.SUPPORT},
            { NorroRexObjectTypes.SupportPoint, Desc.ObjectType.SUPPORT_POINT},
            { NorroRexObjectTypes.SupportEdge, Desc.ObjectType.SUPPORT_EDGE},
            { NorroRexObjectTypes.SupportPlate, Desc.ObjectType.SUPPORT_PLATE},
            { NorroRexObjectTypes.Link, Desc.ObjectType.LINK},
            { NorroRexObjectTypes.Plate, Desc.ObjectType.STRUCTURAL_PLATE},
            { NorroRexObjectTypes.RigidBody, Desc.ObjectType.STRUCTURAL_RIGIDBODY},
            { NorroRexObjectTypes.Diaphragm, Desc.ObjectType.STRUCTURAL_DIAPHRAGM},
            { NorroRexObjectTypes.StructuralGroup, Desc.ObjectType.STRUCTURAL_GROUP},
            { NorroRexObjectTypes.LoadGroup, Desc.ObjectType.LOADGROUP},
            { NorroRexObjectTypes.LoadCase, Desc.ObjectType.LOADCASE},
            { NorroRexObjectTypes.LoadCombination, Desc.ObjectType.LOADCOMBINATION},
            { NorroRexObjectTypes.NodeLoad, Desc.ObjectType.NODEFORCE},
            { NorroRexObjectTypes.LineLoad, Desc.ObjectType.MEMBERFORCE},
            { NorroRexObjectTypes.LoadTransferSurface, Desc.ObjectType.LOADTRANSFERSURFACE},
            { NorroRexObjectTypes.Layer, Desc.ObjectType.LAYER},
            { NorroRexObjectTypes.Line, Desc.ObjectType.LINE},
            { NorroRexObjectTypes.Arc, Desc.ObjectType.CIRCLEARC},
            { NorroRexObjectTypes.Polygon, Desc.ObjectType.POLYGON},
            { NorroRexObjectTypes.MassDirection, Desc.ObjectType.MASSDIRECTION},
            { NorroRexObjectTypes.MassGroup, Desc.ObjectType.MASSGROUP},
            { NorroRexObjectTypes.MassCase, Desc.ObjectType.MASSCASE},
            { NorroRexObjectTypes.MassCombination, Desc.ObjectType.MASSCOMBINATION},
            { NorroRexObjectTypes.SurfaceLoad, Desc.ObjectType.PLATEFORCE}
        };

        #region ------ COMPONENT INHERITANCE ---------

        /// <summary>
        /// Display name of each open model mapped to the pipe name of its instance; rebuilt from
        /// scratch by GetActiveModels.
        /// </summary>
        private Dictionary<string, string> modelPaths = new Dictionary<string, string>();
        /// <summary>
        /// This placeholder text doubles as the "nothing chosen" marker: ValidateActiveModel and
        /// Render compare against the same literal.
        /// </summary>
        private string _activeModel = "Select Active Model";
        /// <summary>
        /// Written and read with the document under KEY_NameNickFlipped.
        /// </summary>
        protected bool NameNickFlipped;

        /// <summary>
        /// Keys for the three values stored by Write and required by Read.
        /// </summary>
        protected const string KEY_ActiveModelName = "CSActiveModelName";
        protected const string KEY_IsObsolete = "CSActiveModelName_IsObsolete";
        protected const string KEY_NameNickFlipped = "CSActiveModelName_NameNickFlipped";
        /// <summary>
        /// The setter goes through SetActiveModel, which returns early while modelPaths is empty;
        /// Read keeps the saved name, whose pipe is looked up when the component reads.
        /// </summary>
        public string ActiveModelName { get => _activeModel; protected set => SetActiveModel(value); }
        /// <summary>
        /// Persisted with the document under KEY_IsObsolete.
        /// </summary>
        protected bool IsObsolete { get; set; } = false;


        public CSLiveInputComponent()
            : base(CSInputComponent_Name,
                 CSInputComponent_NickName,
                 CSInputComponent_Description,
                 "Pangolin", "08 | I/O")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(Pangolin.Resources.Strings.General.InputComponent.ComponentGuidStatic);
        /// <summary>
        /// The id comes from the resource string, so the instance property and the static one
        /// always agree.
        /// </summary>
        public override Guid ComponentGuid => ComponentGuidStatic;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int paramIndex = 0;
            // The type list defaults to ALL, so an unconnected input queries every type in the
            // fixed list.
            AddEnumParam<NorroRexObjectTypes>(pManager, paramIndex, ObjectTypes_Name, ObjectTypes_NickName, ObjectTypes_Description,
                GH_ParamAccess.list, NorroRexObjectTypes.ALL);
            // Read has no default, so with nothing connected GetData returns false and
            // SolveInstance stops before any query.
            pManager.AddBooleanParameter(ReadParameter_Name, ReadParameter_NickName, ReadParameter_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int paramIndex = 0;

            // An empty type list ends the solve with no output and no message.
            if (!GetEnumParamList(paramIndex, out List<NorroRexObjectTypes> csObjectTypes, DA, "Object Types")
                || csObjectTypes.Count == 0) return;

            bool read = true;
            // Pre-increment reads input 1; the solve stops when Read is missing or false, or when
            // no valid active model is set.
            if (!DA.GetData(++paramIndex, ref read) || !read || !ValidateActiveModel()) return;

            DalraVan.ModelObjects.General.NorroRexModel model;
            List<Desc.ObjectType> queryObjectTypes;
            
            if (csObjectTypes.Contains(NorroRexObjectTypes.ALL))
            {
                // ALL requests a wider set than the map offers, including section parts, points,
                // and mass combination items, presumably so selected objects arrive with what
                // they depend on.
                queryObjectTypes = new List<Desc.ObjectType>
                {
                    Desc.ObjectType.LAYER,
                    Desc.ObjectType.POINT,
                    Desc.ObjectType.LINE, 
                    Desc.ObjectType.CIRCLEARC,
                    Desc.ObjectType.POLYGON,
                    Desc.ObjectType.STEEL, 
                    Desc.ObjectType.SECTION, 
                    Desc.ObjectType.SECTIONMACRO,
                    Desc.ObjectType.SECDRAFT_SECTION,
                    Desc.ObjectType.SECDRAFT_PLATE_SEGMENT,
                    Desc.ObjectType.SECTIONITEM,
                    Desc.ObjectType.SECDRAFT_EDGE_STIFFENER,
                    Desc.ObjectType.SECDRAFT_INTERMEDIATE_STIFFENER,
                    Desc.ObjectType.RELEASE, 
                    Desc.ObjectType.STRUCTURAL_MEMBER, 
                    Desc.ObjectType.STRUCTURAL_PLATE, 
                    Desc.ObjectType.SUPPORT,
                    Desc.ObjectType.SUPPORT_POINT, 
                    Desc.ObjectType.SUPPORT_EDGE, 
                    Desc.ObjectType.SUPPORT_PLATE, 
                    Desc.ObjectType.LINK, 
                    Desc.ObjectType.STRUCTURAL_RIGIDBODY, 
                    Desc.ObjectType.STRUCTURAL_DIAPHRAGM, 
                    Desc.ObjectType.STRUCTURAL_GROUP, 
                    Desc.ObjectType.LOADGROUP,
                    Desc.ObjectType.LOADCASE, 
                    Desc.ObjectType.LOADCOMBINATION, 
                    Desc.ObjectType.NODEFORCE, 
                    Desc.ObjectType.MEMBERFORCE, 
                    Desc.ObjectType.LOADTRANSFERSURFACE, 
                    Desc.ObjectType.PLATEFORCE,
                    Desc.ObjectType.MASSDIRECTION,
                    Desc.ObjectType.MASSGROUP,
                    Desc.ObjectType.MASSCASE,
                    Desc.ObjectType.MASSCOMBINATION,
                    Desc.ObjectType.MASSCOMB_ITEM,
                    Desc.ObjectType.CONCRETE
                };
            }
            else
            {
                // Built from the user's choices in their given order, with duplicates removed.
                queryObjectTypes = new List<Desc.ObjectType>();
                foreach (NorroRexObjectTypes csObjectType in csObjectTypes)
                {
                    // Catches integer values cast to the enum that match no member; such a value
                    // would have no key in ObjectTypeMap.
                    if (Enum.IsDefined(typeof(NorroRexObjectTypes), csObjectType))
                    {
                        var objType = ObjectTypeMap[csObjectType];
                        // For example, choosing Beam twice yields a single STRUCTURAL_MEMBER
                        // entry.
                        if (!queryObjectTypes.Contains(objType))
                            queryObjectTypes.Add(objType);
                    }
                    else
                    {
                        // One unrecognized value aborts the whole solve, so nothing is read and no
                        // model is output.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This object type value is not recognized: " + csObjectType.ToString());
                        return;
                    }
                }
            }

            try
            {
                // Queries the instance behind the current PipeName; the two discarded outputs are
                // not used here.
                model = GetObjsByType(out IErrorLog log, out _, out _, queryObjectTypes);
                // Every logged error is shown as an error on the component.
                foreach (IError item in log.Errors)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, item.ToString());
                }
                // Among warnings, only ObjError entries are raised, and they are shown as errors;
                // all other warnings are dropped.
                foreach (IError item in log.Warnings)
                {
                    if (item is CSSerializationError.ObjError)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, item.ToString());
                }
            }
            catch (System.TimeoutException)
            {
                // A timeout is taken as no reachable instance on the current pipe, and the solve
                // ends without output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error, could not connect to NorroRex, make sure there is a concurrently running instance, with the appropriate version!");
                return;
            }
            catch (InvalidDataException e)
            {
                // Lists each old/new object pair from the exception's Data entry, one pair per
                // line, after the exception message.
                string msg = Environment.NewLine;
                foreach (var item in (Dictionary<DalraVan.ModelObjects.General.IModelObject, DalraVan.ModelObjects.General.IModelObject>)
                    e.Data["oldNewObjects"])
                {
                    msg += item.Key + " ? " + item.Value + Environment.NewLine;
                }

                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message+msg);
                return;
            }

            // Output 0 is the model parameter registered by CSInputComponent; a model is also
            // output when the log had errors.
            DA.SetData(0, new NorroRexModelType(model));
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReadFromNorrorexComponent;

        /// <summary>
        /// Returns false only for the placeholder name; otherwise it refreshes or applies the pipe
        /// and returns true.
        /// </summary>
        private bool ValidateActiveModel()
        {
            // Compared with the same literal that initializes _activeModel.
            if (ActiveModelName == "Select Active Model")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Select an active Norrorex connection!");
                return false;
            }

            // Reads come from the pipe of the model shown; a model read back from a document is looked up once it is open.
            if (!modelPaths.ContainsKey(ActiveModelName)) GetActiveModels();
            else PipeName = modelPaths[ActiveModelName];
            return true;
        }
        #endregion


        #region ------- context menu --------

        /// <summary>
        /// Draws the active-model button under the standard component body and opens the model menu
        /// when that button is left-clicked.
        /// </summary>
        private class CSInputComponentAttributes : GH_ComponentAttributes
        {
            private CSLiveInputComponent _owner;
            /// <summary>
            /// Set from the capsule during Render; it stays null until the first render, so the
            /// first layout uses a fallback size.
            /// </summary>
            Font font;

            public CSInputComponentAttributes(CSLiveInputComponent owner) : base(owner)
            {
                _owner = owner;
            }

            private Rectangle ButtonBounds { get; set; }

            protected override void Layout()
            {
                base.Layout();
                // Fallback of 72 wide and 0 high, used until a font is known.
                Size textSize = new Size(72, 0);
                //measure model name dimensions
                if (font is not null)
                {
                    textSize = TextRenderer.MeasureText(_owner.ActiveModelName, font);
                }
                //enlarge button box if there is a need (text does not fit into box)
                Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
                // Inflate grows both sides, so the width increases by twice the difference: bounds
                // 60 wide with text 80 wide become 100 wide.
                if (textSize.Width > rec0.Width)
                {
                    rec0.Inflate(textSize.Width - rec0.Width, 0);
                }
                //enlarge component height to not overlap with button
                rec0.Height += (textSize.Height < 22 ? 22 : textSize.Height);


                Rectangle rec1 = rec0;
                // The button occupies the bottom 22 units of the grown bounds and is then shrunk
                // by 2 on each side, leaving it 18 high.
                rec1.Y = rec1.Bottom - 22;
                rec1.Height = 22;
                rec1.Inflate(-2, -2);

                Bounds = rec0;
                ButtonBounds = rec1;
            }

            protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
            {
                base.Render(canvas, graphics, channel);

                // The button is drawn only on the Objects channel, on top of what base.Render
                // drew.
                if (channel == GH_CanvasChannel.Objects)
                {
                    var capsule = GH_Capsule.CreateTextCapsule(ButtonBounds,
                        ButtonBounds,
                        _owner.ActiveModelName == "Select Active Model" ? GH_Palette.Black : GH_Palette.White,
                        _owner.ActiveModelName,
                        2,
                        0);
                    // Kept so the next Layout can measure the model name with the same font the
                    // capsule uses.
                    font = capsule.Font;
                    capsule.Render(graphics, Selected, Owner.Locked, false);
                    capsule.Dispose();
                }
            }

            public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only clicks inside the button open the menu; the base response is returned
                    // in every case.
                    if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    {
                        ContextMenuStrip menu = new ContextMenuStrip();
                        // The menu is filled after a fresh scan of open instances, so each click
                        // lists the instances open at that moment.
                        _owner.AddActiveModelItems(menu);

                        menu.Show(sender, e.ControlLocation);
                    }
                }

                return base.RespondToMouseDown(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds modelPaths by querying every open pipe for its model file, then points PipeName
        /// back at the active model.
        /// </summary>
        public void GetActiveModels()
        {
            modelPaths.Clear();
            // Remembered so the previous pipe can be restored when the active model is not among
            // the scanned ones.
            var shownPipe = PipeName;
            var openPipeNames = GetOpenPipeNames();
            if (openPipeNames.Count == 0)
            {
                // With no open pipes, only this warning is added; modelPaths stays empty, so
                // SetActiveModel will ignore any request.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No active NorroRex connections!");
            }

            foreach (var item in openPipeNames)
            {
                // Setting PipeName switches the shared connection so GetModelFileInfo queries that
                // instance; afterwards it points back at the pipe of the active model.
                PipeName = item;
                string file = GetModelFileInfo();
                // Keys are file names without extension; two open files named Bridge in different
                // folders give the key Bridge and then the second file's full path.
                string name = Path.GetFileNameWithoutExtension(file);
                // A second open model with the same file name is listed by its full path.
                modelPaths.Add(modelPaths.ContainsKey(name) ? file : name, item);
            }
            // Uses the active model's pipe when its name was found; otherwise it falls back to the
            // pipe in use before the scan.
            PipeName = modelPaths.TryGetValue(_activeModel, out var activePipe) ? activePipe : shownPipe;
        }

        protected void AddActiveModelItems(ToolStripDropDown menu)
        {
            GetActiveModels();
            foreach (var modelName in modelPaths.Keys)
            {
                // Each item's handler uses its own modelName and passes withUndo, so a menu choice
                // can be undone.
                Menu_AppendItem(menu, modelName, (s, e) => { SetActiveModel(modelName, true); });
            }
        }

        private void SetActiveModel(string modelName, bool withUndo = false)
        {
            // Choosing the current model, or choosing while no instances are known, changes
            // nothing and does not re-solve.
            if (ActiveModelName == modelName || !modelPaths.Any())
                return;

            if (withUndo)
                RecordUndoEvent("ActiveModelChange");
            // The name and pipe are switched together, so a later solve reads from the model shown
            // on the button.
            _activeModel = modelName;
            PipeName = modelPaths[modelName];

            // OnAttributesChanged triggers a re-layout so the button fits the new name, and
            // ExpireSolution(true) recomputes with the new pipe.
            OnAttributesChanged();
            ExpireSolution(true);
        }

        public override void CreateAttributes()
        {
            // Replaces the default attributes so the model button is laid out and drawn.
            m_attributes = new CSInputComponentAttributes(this);
        }
        #endregion

        #region Serialization
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Stores the shown name, which may still be the placeholder.
            writer.SetString(KEY_ActiveModelName, ActiveModelName);
            writer.SetBoolean(KEY_IsObsolete, IsObsolete);
            writer.SetBoolean(KEY_NameNickFlipped, NameNickFlipped);
            // The component's own values are written before the base data.
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string name = "";
            // Each of the three keys is required; a missing one makes Read return false before
            // base.Read runs.
            if (reader.TryGetString(KEY_ActiveModelName, ref name))
            {
                // Assigned to the field directly, so no pipe lookup happens; ValidateActiveModel
                // resolves the pipe at the next read.
                _activeModel = name;
            }
            else return false;

            bool isObsolete = false;
            if (reader.TryGetBoolean(KEY_IsObsolete, ref isObsolete))
            {
                IsObsolete = isObsolete;
            }
            else return false;

            bool nameNickFlipped = false;
            if (reader.TryGetBoolean(KEY_NameNickFlipped, ref nameNickFlipped))
            {
                NameNickFlipped = nameNickFlipped;
            }
            else return false;

            // Re-lays out the attributes so the button is sized for the restored name.
            m_attributes?.ExpireLayout();
            m_attributes?.PerformLayout();

            return base.Read(reader);
        }
        #endregion
    }
}
