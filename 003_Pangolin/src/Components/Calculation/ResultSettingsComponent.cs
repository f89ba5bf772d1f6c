/*
 * Grasshopper component that turns four boolean switches into a ResultSettings object choosing
 * which analysis results to produce: beam forces, plate forces, plate stresses and reactions.
 * Every switch defaults to true. The object is tagged with this component's instance GUID and
 * output as a ResultSettingsType.
 */
using System;

using Grasshopper.Kernel;

using DalraVan.ModelObjects.Calculation.Analysis;

using Pangolin.Components.General;
using Pangolin.DataTypes.Calculation.Analysis;
using Pangolin.Parameters.Calculation.Analysis;
using Strings = Pangolin.Resources.Strings.Calculation.ResultSettings;

namespace Pangolin.Components.Calculation
{
    public class ResultSettingsComponent : CSComponent
    {
        /// <summary>
        /// Grasshopper identifies a component by this GUID, so changing it breaks the link with
        /// definitions that already use the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("24d1904a-15f5-4ace-9339-16719b927e92");


        public ResultSettingsComponent() :
            base(Strings.AnalysisResultSettings_Name, Strings.AnalysisResultSettings_Nick, Strings.AnalysisResultSettings_Description, "Pangolin", "07 | Calculation")
        { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.AnalysisResultsSettingsComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("BeamForces", "BF", "Enable Beam force results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("PlateForces", "PF", "Enable Plate force results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("PlateStresses", "PS", "Enable Plate stress results", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Reaction", "R", "Enable Reaction results", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ResultSettingsParam(),
                Strings.AnalysisResultSettings_Name,
                Strings.AnalysisResultSettings_Nick,
                Strings.AnalysisResultSettings_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Inputs
            bool beamForces = true;
            bool plateForces = true;
            bool plateStresses = true;
            bool reactions = true;

            //Index
            int paramIndex = 0;

            // Inputs are read by a running index in registration order. If any read fails, the
            // method returns before the output is set, so the output stays empty.
            if (!DA.GetData(paramIndex++, ref beamForces)) return;
            if (!DA.GetData(paramIndex++, ref plateForces)) return;
            if (!DA.GetData(paramIndex++, ref plateStresses)) return;
            if (!DA.GetData(paramIndex++, ref reactions)) return;

            ResultSettings settings = new()
            {
                BeamForces = beamForces,
                PlateForces = plateForces,
                PlateStresses = plateStresses,
                Reactions = reactions,
            };

            // Tags the settings with this component instance as their owner.
            settings.SetOwnerGuid(InstanceGuid);

            DA.SetData(0, new ResultSettingsType(settings));
        }
    }

}
