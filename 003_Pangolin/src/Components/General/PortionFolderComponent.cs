/*
 * Creates a PortionFolder from a name, a visibility flag and a list of model objects, on top of
 * CSObjectCreatorComponent. SolveInstanceDerived runs ReadInput, ValidateInputParameters,
 * CreatePortionFolder and ValidatePortionFolder in that order. A null from any step makes the base
 * class output nothing for the iteration. A folder that passes is wrapped in a PortionFolderType,
 * and the base class then checks it again and stamps it with this component's owner GUID.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using Pangolin.Properties;
using PortionFolderStrings = Pangolin.Resources.Strings.General.PortionFolder;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using System;
using System.Collections.Generic;

namespace Pangolin.Components.General
{
    public class PortionFolderComponent : CSObjectCreatorComponent<PortionFolder>
    {
        private class PortionFolderInputParameters
        {
            public string Name { get; set; }
            public bool Visible { get; set; }
            public List<IPortionFolderItem> Items { get; set; }
        }
        public PortionFolderComponent() : base(PortionFolderStrings.PortionFolder_Name, PortionFolderStrings.PortionFolder_Nick, PortionFolderStrings.PortionFolder_ComponentDescription, "Pangolin", "06 | Model")
        {
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.PortionFolderComponent;

        public override Guid ComponentGuid => new Guid("b2de9296-1b2a-432c-9d25-09cd5ce1f0b5");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(PortionFolderStrings.Name_Name, PortionFolderStrings.Name_NickName, PortionFolderStrings.Name_Description, GH_ParamAccess.item);
            // Visibility defaults to true when nothing is connected.
            pManager.AddBooleanParameter(PortionFolderStrings.Visible_Name, PortionFolderStrings.Visible_NickName, PortionFolderStrings.Visible_Description, GH_ParamAccess.item, true);
            pManager.AddParameter(new CSModelObjectParam(), PortionFolderStrings.Items_Name, PortionFolderStrings.Items_NickName, PortionFolderStrings.Items_Description, GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PortionFolderParam(), PortionFolderStrings.PortionFolder_Name, PortionFolderStrings.PortionFolder_NickName, PortionFolderStrings.PortionFolder_Desc, GH_ParamAccess.item);
        }

        PortionFolderInputParameters ReadInput(IGH_DataAccess dataAccess)
        {
            List<CSModelObjectType> csObjects = new List<CSModelObjectType>();
            bool isVisible = false;
            string name = "";
            int loopCount = 0;
            // The non-short-circuit `&` reads all three inputs (indices 0, 1 and 2) even after a
            // failure. Any failed read returns null, which ValidateInputParameters then rejects.
            if (!(dataAccess.GetData(loopCount++, ref name)
                & dataAccess.GetData(loopCount++, ref isVisible)
                & dataAccess.GetDataList(loopCount++, csObjects)))
            {
                return null;
            }
            var items = new List<IPortionFolderItem>();
            foreach (var obj in csObjects)
            {
                // Objects that do not implement IPortionFolderItem each raise an error and are
                // dropped, but the folder is still built from the rest. For example, three inputs
                // with one unsupported object give a folder of two items plus one error.
                if (obj.Value is IPortionFolderItem folderItem)
                {
                    items.Add(folderItem);
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Objects of type " + obj.Value.GetType().Name + " can not be contained in a portion folder.");
                }
            }
            return new PortionFolderInputParameters
            {
                Visible = isVisible,
                Name = name,
                Items = items
            };
        }
        PortionFolder CreatePortionFolder(PortionFolderInputParameters inputParameters)
        {
            // Visibility is set in the initializer, and the name is assigned just after through a
            // cast to ModelObjectWithName.
            var portionFolder = new PortionFolder()
            {
                IsVisible = inputParameters.Visible,
            };
            ((ModelObjectWithName)portionFolder).Name = inputParameters.Name;
            // Items are appended in input order.
            foreach (var item in inputParameters.Items)
            {
                portionFolder.Items.Add(item);
            }
            return portionFolder;
        }

        bool ValidateInputParameters(PortionFolderInputParameters inputParameters)
        {
            // A null input from ReadInput fails here; NameIsGiven also tolerates null through its
            // `?.` operator.
            return inputParameters != null && 
                NameIsGiven(inputParameters);
        }
        bool NameIsGiven(PortionFolderInputParameters inputParameters)
        {
            // Null or empty names raise an error, but a whitespace-only name such as " " passes
            // this check.
            if((inputParameters?.Name  ?? "") == "")
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Name is required!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The cast to ModelObject selects that type's IsValid. A failure here returns null without
        /// a message of its own, so the iteration produces no output.
        /// </summary>
        bool ValidatePortionFolder(PortionFolder portionFolder) => ((ModelObject)portionFolder).IsValid();

        protected override Grasshopper.Kernel.Types.GH_Goo<PortionFolder> SolveInstanceDerived(IGH_DataAccess dataAccess)
        {
            var inputParameters = ReadInput(dataAccess);
            if (!ValidateInputParameters(inputParameters)) { return null; }
            var portionFolder = CreatePortionFolder(inputParameters);
            if (!ValidatePortionFolder(portionFolder)) { return null; }
            return new PortionFolderType(portionFolder);
        }
    }
}
