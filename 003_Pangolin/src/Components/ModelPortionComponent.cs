/*
 * Builds a ModelPortion that groups model objects from a name, a visibility flag, a list of items
 * and a frame-corner choice. The corner choice is offered through the UI enum FrameCornerTypeUI
 * and translated into FrameCornerType during solving. Items that are not IPortionable are reported
 * as errors and left out, while the rest go into the portion. An owned portion at modifyIndex is
 * updated and emptied before it is refilled; otherwise a new one is created and tagged with
 * InstanceGuid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Properties;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using ModelPortionStrings = Pangolin.Resources.Strings.General.ModelPortion;

namespace Pangolin.Components
{
    public class ModelPortionComponent : CSObjectCreatorComponent<ModelPortion>
    {
        protected override Bitmap Icon => Properties.Resources.ModelPortionComponent;
        public override Guid ComponentGuid => new("76922b47-5402-45c5-81bb-a33555a5574c");

        private const string CornerTypeParamName = "CornerType";
        
        public ModelPortionComponent()
            : base(ModelPortionStrings.ModelPortion_Name, 
                ModelPortionStrings.ModelPortion_Nick,
                ModelPortionStrings.ModelPortionComponent_Desc, 
                "Pangolin", 
                "06 | Model")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // ix tracks the next input index and must equal 3 when the enum parameter is added, so
            // that the registration order matches the reads in SolveInstanceDerived: name 0,
            // visible 1, items 2, corner type 3.
            int ix = 0;

            pManager.AddTextParameter("Name", "N", "Name of the Model Portion", GH_ParamAccess.item);
            ix++;

            pManager.AddBooleanParameter("Visible", "V", "Should be the ModelPortion visible?", GH_ParamAccess.item, true);
            ix++;

            pManager.AddParameter(new CSModelObjectParam(), "Items", "I", "Items in this portion", GH_ParamAccess.list);
            ix++;
            
            // Defaults to NotSet, which becomes FrameCornerType.Warping_NotSet in the solver.
            AddEnumParam<FrameCornerTypeUI>(
                pManager, 
                ix,
                CornerTypeParamName, 
                "CT", 
                "If the Frame Corner Wizard is active, how should the corners be handled", 
                GH_ParamAccess.item, 
                FrameCornerTypeUI.NotSet);
            ix++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ModelPortionParam(), "CSModelPortion", "La", "The created NorroRex ModelPortion.", GH_ParamAccess.item);
        }

        public enum FrameCornerTypeUI
        {
            NotSet,
            Diagonal,
            Box,
            BoxAndDiagonal
        }
        
        protected override GH_Goo<ModelPortion> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int ix = 0;
            string name = "";
            bool visible = false;
            List<CSModelObjectType> items = new();

            // Each read returns null on failure, so a missing name, flag or item list produces no
            // portion.
            if (!DA.GetData(ix++, ref name)) return null;
            if (!DA.GetData(ix++, ref visible)) return null;
            if (!DA.GetDataList(ix++, items)) return null;

            // An empty list is rejected with an error rather than producing an empty portion.
            if (items.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No object is added to the portion!");
                return null;
            }

            // If the enum cannot be read, NotSet is used, which maps to Warping_NotSet below.
            if (!GetEnumParam(ix++, out FrameCornerTypeUI frameCornerTypeUI, DA, CornerTypeParamName))
            {
                frameCornerTypeUI = FrameCornerTypeUI.NotSet;
            }

            // Any UI value not matched below stays Warping_NotSet.
            FrameCornerType frameCornerType = FrameCornerType.Warping_NotSet;

            // Example: choosing Box in the UI gives FrameCornerType.Box, while NotSet gives
            // Warping_NotSet, the same value as the default assigned before the switch.
            switch (frameCornerTypeUI)
            {
                case FrameCornerTypeUI.NotSet:
                    frameCornerType = FrameCornerType.Warping_NotSet;
                    break;
                case FrameCornerTypeUI.Diagonal:
                    frameCornerType = FrameCornerType.Diagonal;
                    break;
                case FrameCornerTypeUI.Box:
                    frameCornerType = FrameCornerType.Box;
                    break;
                case FrameCornerTypeUI.BoxAndDiagonal:
                    frameCornerType = FrameCornerType.BoxAndDiagonal;
                    break;
            }
            
            /* Create PortionItems List to store the NorroRex objects */
            List<IPortionable> portionables = new List<IPortionable>();
            foreach (CSModelObjectType csObject in items)
            {
                // Example: with three items where one is not IPortionable, two go into the portion
                // and one error message names the rejected type, and the solve still returns a
                // portion.
                if (csObject.Value is IPortionable portionable)
                {
                    portionables.Add(portionable);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Objects of type {csObject.Value.GetType().Name} can not be assigned to a portion.");
                }
            }

            ModelPortion res;
            
            /* Add up to all available items and reuse the instances to keep their guids */
            if (modifyIndex < ownedCSObjects.Count)
            {
                // Throws rather than overwriting a portion that another component instance owns.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                res = (ModelPortion)ownedCSObjects[modifyIndex++];
                res.Name = name;
                res.Visible = visible;
                res.CornerType = frameCornerType;
                // Clearing drops the items from the previous solve, so the loop below leaves only
                // the current ones while the reused object keeps its identity.
                res.Items.Clear();
            }
            /* Create a new Portion object if there were no ExistingObjects */
            else
            {
                res = new ModelPortion
                {
                    Name = name,
                    Visible = visible,
                    CornerType = frameCornerType,
                };

                // Reused portions are not re-tagged here; only new ones get InstanceGuid, which
                // the owner check above relies on in later solves.
                res.SetOwnerGuid(InstanceGuid, false);
            }
            
            /* Add the objects to the portion that should be added */
            foreach (var portionable in portionables)
            {
                res.Items.Add(portionable);
            }
            
            return new ModelPortionType(res);
        }
    }
}
