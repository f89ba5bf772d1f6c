/*
 * Builds a section from one "section macro" picked out of a fixed set, and rebuilds the
 * component's inputs to match it. Choosing a macro, whether from the button's menu, in the
 * constructor or while reading a file, goes through SetSectionMacroCode, which swaps out the
 * macro-specific inputs and re-solves. Those generated inputs are tracked in DynamicParameters so
 * they can be removed at the next switch. On save, a token of the macro's parameter layout is
 * stored; on load a differing token marks the instance obsolete, and solving then stops with an
 * error instead of calling the derived SolveInstanceMacro.
 */
using NorroRex.ModelObjects.Sections;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.Parameters.Structure;
using DalraVan.ModelObjects.Sections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Pangolin.Components
{
    public abstract class BaseMacroComponent : CSObjectCreatorComponent<Section>
    {
        public BaseMacroComponent(string name, string nickName, string description, string category, string subCategory, IReadOnlyDictionary<SectionMacroCode, MacroDesc> macroTypes) : base(name, nickName, description, category, subCategory)
        {
            MacroTypes = macroTypes;
            // With exactly one macro on offer it is chosen at once, so such components start with
            // their inputs already built; with more, the code stays at its default until picked
            // from the menu or read from a file.
            if (_sectionMacroCode == 0 && MacroTypes.Count == 1)
            {
                SetSectionMacroCode(MacroTypes.Single().Key);
            }
        }

        /// <summary>
        /// Stored and restored with the component by Write and Read.
        /// </summary>
        protected bool NameNickFlipped;

        /// <summary>
        /// Changed only through SetSectionMacroCode, so each change also rebuilds the inputs.
        /// </summary>
        private SectionMacroCode _sectionMacroCode;

        /// <summary>
        /// This is a decision point to build a different special section
        /// </summary>
        public SectionMacroCode SectionMacroCode
        {
            get => _sectionMacroCode;
            protected set => SetSectionMacroCode(value);
        }

        #region Serialization Keys
        protected const string KEY_SectionMacroCode = $"CSSectionMacroComp_SectionMacroCode";
        protected const string KEY_MacroDescriptionToken = $"CSSectionMacroComp_MacroDescriptionToken";
        protected const string KEY_IsObsolete = $"CSSectionMacroComp_IsObsolete";
        protected const string KEY_NameNickFlipped = $"CSSectionMacroComp_NameNickFlipped";
        #endregion

        /// <summary>
        /// Keys are the selectable macros; each value supplies the input parameters, stiffeners,
        /// display name and serialization token for that macro.
        /// </summary>
        protected IReadOnlyDictionary<SectionMacroCode, MacroDesc> MacroTypes { get; }
        /// <summary>
        /// Holds every input generated for the current macro, with the name and nick as given
        /// before any canvas swap, so a later switch removes exactly these and leaves the fixed
        /// inputs alone.
        /// </summary>
        protected List<(IGH_Param param, string nick, string name)> DynamicParameters { get; } = new List<(IGH_Param param, string nick, string name)>();

        /// <summary>
        /// Adds one menu item per macro; each item captures its own code and switches with an undo
        /// record.
        /// </summary>
        protected void AddSectionMacroItems(ToolStripDropDown menu)
        {
            foreach (SectionMacroCode sectionMacroCode in MacroTypes.Keys)
            {
                string name = GetMacroNameBasedOnConcreteOrSteel(sectionMacroCode);

                Menu_AppendItem(menu, $"Section Type: {name}", (_, _) =>
                {
                    SetSectionMacroCode(sectionMacroCode, true);
                });
            }
        }

        private void SetSectionMacroCode(SectionMacroCode newSectionMacroCode, bool withUndo=false)
        {
            // Picking the current macro again returns here, so its inputs and their wires stay
            // untouched.
            if (SectionMacroCode == newSectionMacroCode)
                return;

            if (withUndo)
            {
                RecordUndoEvent("SectionMacroCodeChange");
            }

            _sectionMacroCode = newSectionMacroCode;
            // The Message under the component shows the chosen macro's display name, or the Unset
            // text when there is none.
            if (SectionMacroCode == SectionMacroCode.Unset)
            {
                Message = SectionMacroCode.Unset.ToString();
            }
            else
            {
                string name = GetMacroNameBasedOnConcreteOrSteel(SectionMacroCode);
                Message = name;
            }

            // Removing the old inputs drops any wires attached to them, even if the new macro has
            // inputs with the same names.
            foreach (var oldParam in DynamicParameters)
            {
                Params.UnregisterInputParameter(oldParam.param);
                Thread.Sleep(5);
                Params.OnParametersChanged();
                OnDisplayExpired(true);
            }
            DynamicParameters.Clear();

            // Create new Parameters
            if (SectionMacroCode != SectionMacroCode.Unset)
            {
                // Each macro parameter becomes a number input unless its unit is "boolean"; the
                // numeric default then maps to true when non-zero, so 1 gives true and 0 gives
                // false.
                foreach (MacroParamDesc paramDesc in MacroTypes[SectionMacroCode].Params)
                {
                    IGH_Param param;
                    if (paramDesc.MacroParamAttribute.Unit == "boolean")
                    {
                        var booleanParam = new Param_Boolean();
                        booleanParam.SetPersistentData(new GH_Boolean(paramDesc.MacroParamAttribute.DefaultValue != 0));
                        param = booleanParam;
                    }
                    else
                    {
                        var numberParam = new Param_Number();
                        numberParam.SetPersistentData(new GH_Number(paramDesc.MacroParamAttribute.DefaultValue));
                        param = numberParam;
                    }
                    param.Description = paramDesc.MacroParamAttribute.Desc;

                    // The displayed name carries the unit in brackets, so a parameter named Width
                    // with unit mm shows as "Width [mm]".
                    RegisterNewParamFancy(param,
                        paramDesc.MacroParamAttribute.Nick,
                        $"{paramDesc.MacroParamAttribute.Name} [{paramDesc.MacroParamAttribute.Unit}]");
                }

                // Stiffeners become optional inputs: edge types get an edge stiffener parameter,
                // web and flange types an intermediate one, and any other type throws.
                foreach (MacroStiffenerDesc stiffenerDesc in MacroTypes[SectionMacroCode].Stiffeners)
                {
                    IGH_Param param = null;
                    switch (stiffenerDesc.MacroStiffenerAttribute.StiffenerType)
                    {
                        case StiffenerType.CFSEdgeTop:
                        case StiffenerType.CFSEdgeBottom:
                            {
                                param = new EdgeStiffenerParam();
                            }
                            break;
                        case StiffenerType.CFSWeb:
                        case StiffenerType.CFSFlangeTop:
                        case StiffenerType.CFSFlangeBottom:
                            {
                                param = new IntermediateStiffenerParam();
                            }
                            break;
                        default:
                            throw new NotImplementedException($"Unknown stiffener type: {stiffenerDesc.MacroStiffenerAttribute.StiffenerType} in section macro: {SectionMacroCode}");
                    }

                    if (param != null)
                    {
                        param.Optional = true;
                        RegisterNewParamFancy(param,
                            stiffenerDesc.Nick,
                            stiffenerDesc.MemberName);
                    }
                }
            }

            // it is imperative to call this function last because this is what actually asks grasshopper to re-position all the params etc
            OnAttributesChanged();
            // Re-solving here makes the new inputs take effect at once.
            this.ExpireSolution(true);
        }

        private string GetMacroNameBasedOnConcreteOrSteel(SectionMacroCode sectionMacroCode)
        {
            // Macros whose type can be assigned to IRCSelfBuild show the type's own name; all
            // others show the Name from their macro attribute. A code missing from MacroTypes
            // makes the indexer throw.
            bool isConcreteSection = typeof(IRCSelfBuild).IsAssignableFrom(MacroTypes[sectionMacroCode].SectionMacroType);
            return isConcreteSection ? MacroTypes[sectionMacroCode].SectionMacroType.Name : MacroTypes[sectionMacroCode].MacroAttribute.Name;
        }

        private void RegisterNewParamFancy(IGH_Param param, string nick, string name)
        {
            param.Name = name;
            param.NickName = nick;
            // When the canvas shows full names, name and nick are swapped so the long text lands
            // where the canvas reads it; "Width [mm]" and "w" become Name "w" and NickName "Width
            // [mm]".
            if (Grasshopper.CentralSettings.CanvasFullNames)
            {
                var flipped = param.Name;
                param.Name = param.NickName;
                param.NickName = flipped;
            }

            Params.RegisterInputParam(param);
            DynamicParameters.Add((param, nick, name));
            Params.OnParametersChanged();

            Thread.Sleep(5);
            OnDisplayExpired(true);
        }

        protected abstract GH_Goo<Section> SolveInstanceMacro(IGH_DataAccess DA);

        /// <summary>
        /// Sealed so every derived component keeps these two guards: no macro chosen, or a layout
        /// flagged obsolete, ends in an error and a null result before SolveInstanceMacro runs.
        /// </summary>
        protected sealed override GH_Goo<Section> SolveInstanceDerived(IGH_DataAccess DA)
        {
            if (SectionMacroCode == SectionMacroCode.Unset)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Choose a Section Macro!.");
                return null;
            }

            if (IsObsolete)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The underlying section macro representation of the API was changed. Delete this component and place a new one.");
                return null;
            }

            return SolveInstanceMacro(DA);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString(KEY_SectionMacroCode, SectionMacroCode.ToString());
            // The token records the macro's current parameter layout; Read compares it against the
            // live one to detect changes. With no macro, the "Unset" text is stored instead.
            writer.SetString(KEY_MacroDescriptionToken, SectionMacroCode == SectionMacroCode.Unset ? SectionMacroCode.Unset.ToString() : MacroTypes[SectionMacroCode].GetSerializationToken());
            writer.SetBoolean(KEY_IsObsolete, IsObsolete);
            writer.SetBoolean(KEY_NameNickFlipped, NameNickFlipped);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string sectionMacroCodeString = "";
            // Each of the four keys must be present; any that is missing makes Read return false
            // without running base.Read.
            if (reader.TryGetString(KEY_SectionMacroCode, ref sectionMacroCodeString))
            {
                if (Enum.TryParse(sectionMacroCodeString, out SectionMacroCode parsedSectionMacroCode))
                {
                    // The macro is set first so its inputs exist before base.Read runs over the
                    // component's parameters.
                    SectionMacroCode = parsedSectionMacroCode; // automatically creates inputs
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            var isObsolete = false;
            if (reader.TryGetBoolean(KEY_IsObsolete, ref isObsolete))
            {
                // A stored true stays true; the token check below can only set the flag, never
                // clear it.
                IsObsolete = isObsolete;
            }
            else
            {
                return false;
            }

            var nameNickFlipped = false;
            if (reader.TryGetBoolean(KEY_NameNickFlipped, ref nameNickFlipped))
            {
                NameNickFlipped = nameNickFlipped;
            }
            else
            {
                return false;
            }

            string descriptionToken = "";
            if (reader.TryGetString(KEY_MacroDescriptionToken, ref descriptionToken))
            {
                // Without a macro there is no layout to compare, so the stored token is ignored.
                if (SectionMacroCode != SectionMacroCode.Unset)
                {
                    if (descriptionToken != MacroTypes[SectionMacroCode].GetSerializationToken())
                    {
                        // this meant that somewhere in the code, new parameters were added
                        // or the order of existing parameters was changed
                        // due to this, this instance cannot be safely upgraded to this version of Pangolin
                        IsObsolete = true;
                    }
                }
            }
            else
            {
                return false;
            }

            // The layout is redone because the rebuilt inputs can change the component's size.
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();

            return base.Read(reader);
        }

        public override void CreateAttributes()
        {
            m_attributes = new MacroSectionComponentAttributes(this);
        }

        protected bool IsObsolete { get; set; }

        /// <summary>
        /// Draws a "Select Macro" button under the standard component body and opens the macro menu
        /// when it is clicked.
        /// </summary>
        private class MacroSectionComponentAttributes : GH_ComponentAttributes
        {
            private BaseMacroComponent _owner;
            const string ButtonText = "Select Macro";
            /// <summary>
            /// Stays null until the first Render, so layouts before it fall back to a fixed
            /// 72-pixel width.
            /// </summary>
            Font font = null;
            private Rectangle ButtonBounds { get; set; }

            public MacroSectionComponentAttributes(BaseMacroComponent owner) : base(owner)
            {
                _owner = owner;
            }

            protected override void Layout()
            {
                base.Layout();

                // The button width is measured from its text once a font is known from rendering.
                Size buttonSize = new Size(72, 0);
                if (font != null)
                {
                    buttonSize = TextRenderer.MeasureText(ButtonText, font);
                }
                Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
                if (buttonSize.Width > rec0.Width)
                {
                    // Inflate widens both sides, so the width grows by twice the difference: a
                    // 60-wide body and an 80-wide button give 60 + 2×20 = 100.
                    rec0.Inflate(buttonSize.Width - rec0.Width, 0);
                }

                // The body grows downward by the text height, at least 22 pixels, and the button
                // takes the bottom 22-pixel strip inset by 2 on each side.
                rec0.Height += (buttonSize.Height < 22) ? 22 : buttonSize.Height;
                Rectangle rec1 = rec0;
                rec1.Y = rec1.Bottom - 22;
                rec1.Height = 22;
                rec1.Inflate(-2, -2);

                Bounds = rec0;
                ButtonBounds = rec1;
            }

            protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
            {
                base.Render(canvas, graphics, channel);

                if (channel == GH_CanvasChannel.Objects)
                {
                    // The button is drawn in the warning palette while no macro is chosen,
                    // signalling that a pick is still needed.
                    GH_Capsule capsule = GH_Capsule.CreateTextCapsule(
                        ButtonBounds,
                        ButtonBounds,
                        _owner.SectionMacroCode == SectionMacroCode.Unset ? GH_Palette.Warning : GH_Palette.Black,
                        ButtonText,
                        2, 0);

                    // The capsule's font is kept so the next Layout can size the button from the
                    // real text.
                    font = capsule.Font;

                    capsule.Render(graphics, Selected, _owner.Locked, false);
                    capsule.Dispose();
                }
            }

            public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Only a left click inside the button opens the menu; every click is still
                    // passed on to the base handling.
                    if (((RectangleF)ButtonBounds).Contains(e.CanvasLocation))
                    {
                        var context = new ContextMenuStrip();
                        _owner.AddSectionMacroItems(context);
                        context.Show(sender, e.ControlLocation);
                    }
                }

                return base.RespondToMouseDown(sender, e);
            }
        }
    }
}
