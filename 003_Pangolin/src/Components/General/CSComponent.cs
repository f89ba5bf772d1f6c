/*
 * Base class for the plugin's Grasshopper components. It lets subclasses register enum-typed
 * inputs: when a value list is wired to one, the list is renamed and refilled with the enum's
 * member names. GetEnumParam and GetEnumParamList later parse the chosen strings back into enum
 * values and post error messages when they fail. The component's context menu gains entries that
 * lock or unlock every component of this base type in the same document.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Pangolin.Parameters;
using Pangolin.Parameters.EnumParameters;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Util = Pangolin.Util;
namespace Pangolin.Components.General
{
    public abstract class CSComponent : GH_Component, Util.IGHDocumentRootAware
    {
        public event EventHandler OnDisableCSComponents;
        public event EventHandler OnEnableCSComponents;

        /// <summary>
        /// Maps an enum input's index to the value list last filled for it. AddEnumParam adds a
        /// null entry for the index, so the handler only acts on registered indices. Because
        /// Dictionary.Add is used, registering the same index twice throws.
        /// </summary>
        protected readonly Dictionary<int, GH_ValueList> lastValueListsByIndex = new();

        /// <summary>
        /// A new Guid is built on every access, but from a fixed string, so the value never
        /// changes.
        /// </summary>
        public Guid PluginVersionID => new Guid("6282041a-be24-4a88-8671-78a81bad2a5e");
        protected static string PluginVersionIDKey => "PluginVersionID";

        public CSComponent(string name, string nickName,
                           string description, string category, string subCategory)
            : base(name, nickName, description, category, subCategory)
        {
        }

        /// <summary>
        /// Resolves the root of the document this component lives in through GH_DocumentEXT,
        /// starting from OnPingDocument.
        /// </summary>
        public GH_Document GH_DocumentRoot => Util.GH_DocumentEXT.GetRootDocument(OnPingDocument());

        /// <summary>
        /// parameterIndex is not checked against the index pManager actually assigns, so it must
        /// equal the input's real position. Each call subscribes one more lambda to
        /// ParameterSourcesChanged, capturing its own index and enum type. Every lambda then runs
        /// on each source change and filters by that captured index.
        /// </summary>
        protected void AddEnumParam<Q>(
            GH_Component.GH_InputParamManager pManager,
            int parameterIndex,
            string name,
            string nick,
            string desc,
            GH_ParamAccess access,
            Q defaultValue)
            where Q : Enum
        {
            pManager.AddParameter(new EnumParam<Q>(defaultValue),
                name, nick, desc, access);
            lastValueListsByIndex.Add(parameterIndex, null);

            this.Params.ParameterSourcesChanged += (sender, eventArgs) => HandleEnumParamValueList(sender, eventArgs, parameterIndex, typeof(Q));
        }

        private void HandleEnumParamValueList(object sender, GH_ParamServerEventArgs e, int paramIndex, Type enumType)
        {
            // Acts only when the change is on this input and the input has exactly one source;
            // with zero or several sources nothing is touched.
            if (e.ParameterIndex == paramIndex
                && e.ParameterSide == GH_ParameterSide.Input
                && e.Parameter.Sources.Count == 1)
            {
                var valueList = e.Parameter.Sources[0] as GH_ValueList;
                // The list is refilled only if it differs from the one filled last time and feeds
                // fewer than two recipients. This leaves a list shared with other inputs unchanged
                // and stops the same list being rebuilt on later events.
                if (valueList != null
                    && lastValueListsByIndex.ContainsKey(paramIndex)
                    && valueList != lastValueListsByIndex[paramIndex]
                    && valueList.Recipients.Count < 2)
                {
                    valueList.Name = enumType.Name;
                    valueList.NickName = enumType.Name;
                    // Rebuilds the items from scratch, one per enum member in Enum.GetValues
                    // order. The expression is the quoted name, so the list emits a string that
                    // Enum.TryParse in GetEnumParam can read back. Example: member Fixed gives
                    // name Fixed and expression "Fixed".
                    valueList.ListItems.Clear();
                    foreach (var enumItem in Enum.GetValues(enumType))
                    {
                        var enumName = Enum.GetName(enumType, enumItem);
                        valueList.ListItems.Add(new GH_ValueListItem(enumName, "\"" + enumName + "\""));
                    }
                    OnPingDocument().AddObject(valueList, false);
                    Params.Input[paramIndex].AddSource(valueList);
                    // Recording the list makes the duplicate check above skip it on later
                    // source-change events.
                    lastValueListsByIndex[paramIndex] = valueList;
                    // Expiring the list makes it recompute and push its new selection downstream.
                    valueList.ExpireSolution(true);
                }
            }
        }

        protected bool GetEnumParam<Q>(int parameterIndex, out Q enumParam, IGH_DataAccess DA, string paramName)
            where Q : struct, Enum
        {
            // On any failure the out value is default(Q), which is the enum's zero value.
            enumParam = default(Q);
            string strParam = "";
            if (!DA.GetData(parameterIndex, ref strParam))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not get value for " + paramName + " parameter." +
                        Environment.NewLine + " Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
                return false;
            }

            Q enumParsed;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. For example,
            // "1" parses even if no member has the value 1.
            if (Enum.TryParse<Q>(strParam, out enumParsed))
            {
                enumParam = enumParsed;
                return true;
            }

            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                $"Invalid enumeration value: {strParam} for {paramName} parameter. {Environment.NewLine} "
                + "Select a value by right clicking the parameter, or use one of the Valid values:\n"
                + EnumUtil.GetEnumNameListing<Q>());
            return false;
        }


        /// <summary>
        /// Parses every string in the list in order. The first unparsable entry posts an error and
        /// returns false, and the out list keeps only the values parsed before it. A failed
        /// GetDataList posts the same invalid-value message.
        /// </summary>
        protected bool GetEnumParamList<Q>(int parameterIndex, out List<Q> enumParamList, IGH_DataAccess DA, string paramName)
            where Q : struct, Enum
        {
            enumParamList = new List<Q>();
            List<string> listStrParam = new List<string>();

            if (DA.GetDataList(parameterIndex, listStrParam))
            {
                foreach (var strParam in listStrParam)
                {
                    Q enumParsed;
                    if (Enum.TryParse<Q>(strParam, out enumParsed))
                    {
                        enumParamList.Add(enumParsed);
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid enumeration value for " + paramName + " parameter." +
                            Environment.NewLine + " Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
                        return false;
                    }
                }
                return true;
            }

            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid enumeration value for " + paramName + " parameter." +
                    Environment.NewLine + " Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
                return false;
            }


        }

        #region Menu handling
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            // Plain assignment replaces any earlier subscribers, so reopening the menu does not
            // stack handlers. Disable passes locked = true and Enable passes false.
            OnDisableCSComponents = (sender, args) => a_ToggleCSComponents(sender, args, true);
            OnEnableCSComponents = (sender, args) => a_ToggleCSComponents(sender, args, false);

            GH_DocumentObject.Menu_AppendItem(menu, "Disable All Pangolin components.", OnDisableCSComponents);
            GH_DocumentObject.Menu_AppendItem(menu, "Enable All Pangolin components.", OnEnableCSComponents);

            // Append common items
            Util.GlobalMenuItemContainer.AppendCommonMenuItems(this, menu);
        }

        #endregion

        /// <summary>
        /// Event callback on 'Disable all components' click event.
        /// </summary>
        /// <param name="sender">
        /// Unused
        /// </param>
        /// <param name="e">
        /// Unused
        /// </param>
        public void a_ToggleCSComponents(object sender, EventArgs e, bool locked)
        {
            // Walks only the objects of the document this component is in, not the root document,
            // and includes this component itself. Each match is locked or unlocked and then
            // expired so its state is recomputed.
            foreach (var obj in this.OnPingDocument().Objects)
            {
                var scComponent = obj as CSComponent;
                if (scComponent != null)
                {
                    scComponent.Locked = locked;
                    scComponent.ExpireSolution(true);
                }
            }
        }
    }
}
