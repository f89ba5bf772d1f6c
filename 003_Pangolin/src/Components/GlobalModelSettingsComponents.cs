/*
 * Collects an optional self-weight load case and an eigenvalue upper limit into one global
 * settings object and outputs it. The settings object is created anew on every solve and tagged
 * with this component's InstanceGuid as its owner.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using static Pangolin.Resources.Strings.General.GlobalModelSettings;
using DalraVan.ModelObjects.Load;
using System;
using NorroRexCreation = DalraVan.ModelObjects.General;

namespace Pangolin.Components
{
    public class GlobalModelSettingsComponents : General.CSComponent
    {
        public GlobalModelSettingsComponents()
            : base(
                  GlobalModelSettings_Name,
                  GlobalModelSettings_Nick,
                  GlobalModelSettings_ComponentDescription,
                  "Pangolin", "06 | Model")
        {

        }

        #region ------- overrides --------
        protected override System.Drawing.Bitmap Icon => Properties.Resources.GlobalModelSettingsComponent;

        public override Guid ComponentGuid => new Guid("29eeb669-e49f-4a44-b761-a78402638aba");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Counts inputs so that Optional is set on the load-case input at index 0.
            int index = 0;

            pManager.AddParameter(new CSLoadCaseParam(), "SelfWeightCase", "SWC", "Load case that should contain auto generated self weight of structural objects.", GH_ParamAccess.item);
            // The self-weight load case may stay unconnected; SelfWeightCase is then left null.
            pManager[index++].Optional = true;
            // The default of 10 applies when nothing is connected and matches the fallback in
            // SolveInstance.
            pManager.AddNumberParameter("EigenValUpperLimit", "EL", "The upper limit of relevant eigenvalues during buckling calculation.", GH_ParamAccess.item, 10);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GlobalModelSettingsParam(), "GlobalModelSettings", "GMS", "Global settings in a NorroRex model.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Start values hold whenever GetData fails: no load case, and a limit of 10.
            LoadCase loadCase = null;
            double eigenValueLimit = 10;
            int paramIndex = 0;

            // The return values are ignored because both inputs may be absent, so a missing value
            // just keeps its start value.
            DA.GetData(paramIndex++, ref loadCase);
            DA.GetData(paramIndex++, ref eigenValueLimit);

            // A fresh object on each solve; nothing is reused from earlier solves.
            NorroRexCreation.GlobalSettingsObject settings = new NorroRexCreation.GlobalSettingsObject()
            {
                SelfWeightCase = loadCase,
                EigenValueLimit = eigenValueLimit
            };

            // Tags the settings with this component's instance as their owner.
            settings.SetOwnerGuid(InstanceGuid);

            // Resets the counter for the outputs; the settings go to output 0, the only registered
            // output.
            paramIndex = 0;
            DA.SetData(paramIndex++, new GlobalModelSettingsType(settings));
        }
        #endregion
    }
}
