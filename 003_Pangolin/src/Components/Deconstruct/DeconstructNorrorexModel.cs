/*
 * Deconstructs one input model into one output list per model object type, with the outputs added
 * and removed at run time. Each valid solve records the model's types, sorted by priority, in
 * InputObjectTypes and writes data only to outputs whose type is in OutputObjectTypes. When the
 * Update button drawn by DeconstructNorrorexModelUpdateButton is clicked, UpdateParams drops
 * outputs that received no data and registers a mapped parameter for each recorded type that lacks
 * one, then re-solves. The output types are saved as a divider-joined string of assembly-qualified
 * names, and Read rebuilds the outputs from that string through the same UpdateParams path.
 */
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Pangolin.Components.General;
using Pangolin.Parameters.General;
using Pangolin.Resources.Strings.Deconstruct;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DeconstructNorrorexModelStringConstant = Pangolin.Resources.Strings.Deconstruct.DeconstructNorrorexModel;

namespace Pangolin.Components.Deconstruct
{
    public class DeconstructNorrorexModel : CSComponent
    {
        #region Properties
        /// <summary>
        /// Output parameters this component registered itself, kept so they can be renamed when the
        /// canvas setting changes or removed when they carry no data.
        /// </summary>
        private List<IGH_Param> DynamicParameters { get; } = new List<IGH_Param>();
        /// <summary>
        /// Types that currently have an output; entries are added together with a DynamicParameters
        /// entry and removed together with it, and this list is what Write saves.
        /// </summary>
        public List<Type> OutputObjectTypes { get; } = new List<Type>();
        /// <summary>
        /// Types found in the last valid model, in priority order, which UpdateParams turns into
        /// outputs; Read appends the saved types here before calling UpdateParams.
        /// </summary>
        public List<Type> InputObjectTypes { get; } = new List<Type>();
        protected override System.Drawing.Bitmap Icon => Properties.Resources.DeconstructNorrorexModelComponent;
        /// <summary>
        /// Prepended to every saved type name, so the saved string starts with this character and
        /// splits into an empty first element.
        /// </summary>
        private readonly char divider = '!';
        #endregion Properties

        #region Constructor
        public DeconstructNorrorexModel() : base(DeconstructNorrorexModelStringConstant.NorrorexModelName,
                                                 DeconstructNorrorexModelStringConstant.NorrorexModelNick,
                                                 DeconstructNorrorexModelStringConstant.NorrorexModelDesc,
                                                 "Pangolin",
                                                 "06 | Model")
        {
            // Static event: whenever the canvas full-name setting flips, every dynamic output is
            // relabelled to match.
            CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
        }
        private void HandleCanvasFullNamesChanged()
        {
            DynamicParameters.ForEach(p => { SwapIfNecessary(p); });
        }
        #endregion Constructor

        #region AbstractMethodsOverride
        public override void CreateAttributes()
        {
            m_attributes = new DeconstructNorrorexModelUpdateButton(this);
        }

        public override Guid ComponentGuid => new Guid(DeconstructGuids.DeconstructModelGuid);

        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {

            // The only input, at index 0, read as a single item.
            inputManager.AddParameter(new NorroRexModelParam() { Access = GH_ParamAccess.item });

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            //Outputs are dynamically added and removed on component update button-clicked.
        }
        #endregion AbstractMethodsOverride

        #region ComponentOptions
        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {

            if (!IsInputModelValid(dataAccess, out NorroRexModel inputModel))
                return; //Exit if input model is invalid.

            // Rebuilt only after the validity check, so an invalid input leaves the previous types
            // in place for the next Update click.
            InputObjectTypes.Clear();
            SortModelObjectsByPriority(inputModel).Keys.ToList().ForEach(o => InputObjectTypes.Add(o));

            SetOutput(dataAccess, inputModel);
        }

        /// <summary>
        /// Fails with an error message when no data arrives (inputModel stays null) or the model
        /// reports itself invalid.
        /// </summary>
        public bool IsInputModelValid(IGH_DataAccess DA, out NorroRexModel inputModel)
        {
            inputModel = null;

            if (!DA.GetData(0, ref inputModel))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, DeconstructNorrorexModelStringConstant.InvalidInputError);
                return false;
            }

            if (!inputModel.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, DeconstructNorrorexModelStringConstant.InvalidModelError);
                return false;
            }
            return true;
        }


        public IReadOnlyDictionary<Type, List<ModelObject>> SortModelObjectsByPriority(NorroRexModel model)
        {
            // Keys are ordered by ascending priority; OrderBy is stable, so types with equal
            // priority keep the model's order.
            return model.AsDictionary
                         .OrderBy(keyValuePair => ModelObjectPriority.GetPriority(keyValuePair.Key))
                         .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public void SetOutput(IGH_DataAccess dataAccess, NorroRexModel inputModel)
        {
            // A model with fewer entries than there are outputs is treated as outdated: for
            // example, 3 outputs against 2 entries gives a warning, and no output is set.
            if (inputModel.AsList.Count < OutputObjectTypes.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, DeconstructNorrorexModelStringConstant.OutdatedModelWarning);
                return;
            }

            foreach (KeyValuePair<Type, List<ModelObject>> pair in inputModel.AsDictionary)
            {
                // A type without an output only warns when it is supported in Grasshopper; the
                // hint depends on whether a parameter exists for it, and other types are skipped
                // silently.
                if (!OutputObjectTypes.Contains(pair.Key))
                {
                    if (TypeMaps.ModelObjectsSupportedInGH.Contains(pair.Key))
                    {
                        string msg = "Object type: " + pair.Key.Name + " is not suitable.";
                        if (TypeMaps.ModelObjectParameters.ContainsKey(pair.Key))
                            msg += " Clik on 'Update button' or change the norrorex model.";
                        else
                            msg += " This object type is not supported.";

                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
                    }
                    continue;
                }

                // The output is addressed by name, so the name must be the one GetParamsActualName
                // returns for the same parameter instance that was registered.
                if (TypeMaps.ModelObjectParameters.TryGetValue(pair.Key, out IGH_Param ghParamByAPIObjectType))
                    dataAccess.SetDataList(GetParamsActualName(ghParamByAPIObjectType), TypeMaps_Helper.GetListParamObjectFromAPIObject(pair.Value));
            }
        }


        /// <summary>
        /// Combined with the swap, this returns the longer label whichever way it was swapped: with
        /// Name "Beams" and NickName "B", full names on swaps them to Name "B" and NickName
        /// "Beams", and NickName is returned; with full names off nothing is swapped, and Name is
        /// returned.
        /// </summary>
        public string GetParamsActualName(IGH_Param parameter)
        {
            if (CentralSettings.CanvasFullNames == false)
                return parameter.Name;
            return parameter.NickName;
        }
        #endregion ComponentOptions

        /// <summary>
        /// Called by the button click and by Read; removal runs before adding, so an emptied type
        /// can get its output back in the same call.
        /// </summary>
        public void UpdateParams()
        {
            ClearEmptyDynamicParameters();

            foreach (Type type in InputObjectTypes)
                AddMissingParamByType(type);

            ExpireSolution(true);
        }

        private void AddMissingParamByType(Type type)
        {
            if (OutputObjectTypes.Contains(type))
                return; //Parameter is already added as output.

            // Types with no mapped parameter never get an output.
            if (TypeMaps.ModelObjectParameters.TryGetValue(type, out IGH_Param param) == false)
                return;

            OutputObjectTypes.Add(type);
            AddDynamicParameter(param);
        }

        private void AddDynamicParameter(IGH_Param param)
        {
            // The parameter is relabelled before it is registered, so the new output appears with
            // the label that matches the current setting.
            SwapIfNecessary(param);
            Params.RegisterOutputParam(param);             //Add a new output parameter to the end of the list.
            DynamicParameters.Add(param);                  //Save parameter in local dynamic list.
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }

        private void SwapIfNecessary(IGH_Param param)
        {
            if (IsFullNameDisplayed(param) != CentralSettings.CanvasFullNames)
                SwapNameWithNickname(param);
        }

        private bool IsFullNameDisplayed(IGH_Param param)
        {
            // Counts as showing the full name when Name is no longer than NickName, which is the
            // state after a swap has moved the short label into Name.
            return param.Name.Length <= param.NickName.Length;
        }

        private void SwapNameWithNickname(IGH_Param param)
        {
            string nameTemp = param.Name;
            string nickNameTemp = param.NickName;

            param.NickName = nameTemp;
            param.Name = nickNameTemp;
        }

        private void ClearEmptyDynamicParameters()
        {
            // ToList copies the matches so DynamicParameters can be modified inside the loop; a
            // count of zero means the last solution wrote nothing to that output.
            foreach (IGH_Param param in DynamicParameters.Where(dynamicParam => dynamicParam.VolatileDataCount == 0).ToList())
            {
                Params.UnregisterOutputParameter(param);
                DynamicParameters.Remove(param);
                // The type is found back from the parameter so OutputObjectTypes stays in step
                // with DynamicParameters.
                OutputObjectTypes.Remove(TypeMaps_Helper.FindTypeByParameter(param));
            }

            // Runs even when nothing was removed.
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }

        #region Serialization
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            string str = "";
            // Types A and B are written as "!A!B"; no types gives an empty string.
            if (OutputObjectTypes != null)
            {
                foreach (Type type in OutputObjectTypes)
                    str += (divider + type.AssemblyQualifiedName);
            }


            writer.SetString(DeconstructNorrorexModelStringConstant.KEY_OutputObjectTypesCode, str);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string typeListStr = "";
            reader.TryGetString(DeconstructNorrorexModelStringConstant.KEY_OutputObjectTypesCode, ref typeListStr);

            // An empty string means no saved outputs, so only the type list is cleared.
            if (typeListStr != "")
            {
                string[] splitedString = typeListStr.Split(divider);
                foreach (string s in splitedString)
                {
                    // Skips the empty element produced by the leading divider.
                    if (s.Length == 0 || s == " ")
                        continue;

                    // If a type name no longer resolves, GetType returns null and the entry is
                    // skipped.
                    Type resolvedType = Type.GetType(s);
                    if (resolvedType != null)
                        InputObjectTypes.Add(resolvedType);
                }
                // Registers the outputs for the restored types and expires the solution.
                UpdateParams();
            }
            else
                OutputObjectTypes.Clear();

            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();
            return base.Read(reader);
        }
        #endregion Serialization

    }

    /// <summary>
    /// Adds a strip under the component holding a button labelled with ButtonText; a left click
    /// inside the button calls UpdateParams on the owner.
    /// </summary>
    public class DeconstructNorrorexModelUpdateButton : GH_ComponentAttributes
    {
        #region Properties
        /// <summary>
        /// Null until the first Render, so the first Layout uses a fixed fallback size.
        /// </summary>
        private Font Font { get; set; }
        private DeconstructNorrorexModel OwnerComponent { get; set; }
        public string ButtonText { get; private set; } = "Update output";
        public DeconstructNorrorexModelUpdateButton(DeconstructNorrorexModel owner) : base(owner)
        {
            OwnerComponent = owner;
        }

        private Rectangle ButtonBounds { get; set; }
        #endregion Properties

        #region Methods
        protected override void Layout()
        {
            base.Layout();

            // Fallback before a font is known: 72 wide and 0 high, so the height rule below still
            // adds 22.
            Size textSize = new Size(72, 0);

            if (Font != null)
                textSize = System.Windows.Forms.TextRenderer.MeasureText(ButtonText, Font);

            Rectangle bounds = GH_Convert.ToRectangle(Bounds);

            // Inflate grows both sides, so the width grows by twice the excess: text 100 against
            // bounds 80 inflates by 20 per side, giving 120.
            if (textSize.Width > bounds.Width)
                bounds.Inflate(textSize.Width - bounds.Width, 0);

            // The strip is at least 22 high, taller only for taller text.
            bounds.Height += textSize.Height < 22 ? 22 : textSize.Height;

            Rectangle buttonBounds = bounds;
            // The button takes the bottom 22 pixels and is shrunk by 2 on each side, leaving it 18
            // high.
            buttonBounds.Y = bounds.Bottom - 22;
            buttonBounds.Height = 22;
            buttonBounds.Inflate(-2, -2);

            Bounds = bounds;
            ButtonBounds = buttonBounds;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            // The button is drawn only on the Objects channel, after the base drawing.
            if (channel != GH_CanvasChannel.Objects)
                return;

            GH_Capsule textCapsule = GH_Capsule.CreateTextCapsule(ButtonBounds, ButtonBounds,
                                                                  GH_Palette.Black, ButtonText, 2, 0);

            // Kept so the next Layout can measure the button text.
            Font = textCapsule.Font;
            textCapsule.Render(graphics, Selected, Owner.Locked, false);
            textCapsule.Dispose();
            textCapsule = null;
        }
        #endregion Methods

        #region Events
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The hit test is done in canvas coordinates; the base handler runs afterwards
                // either way.
                if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    OwnerComponent.UpdateParams();
            }
            return base.RespondToMouseDown(sender, e);
        }
        #endregion
    }

}
