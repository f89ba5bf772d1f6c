/*
 * Sets a shared scaling factor for the force preview arrows from a single numeric input. Before
 * each solution it counts the unlocked components of its own kind in the document, and it applies
 * the value only when exactly one exists and only on the first iteration. The factor is also
 * written to the file and applied again on reading, so the preview scale is set on load before any
 * solve.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Pangolin.Components.General;
using System;

namespace Pangolin.Components
{
    public class ConfigurationComponent : CSComponent
    {
        /// <summary>
        /// Reset and recounted in BeforeSolveInstance; SolveInstance relies on that count.
        /// </summary>
        private int instancesInSolution = 0;

        public ConfigurationComponent() : base(
            Pangolin.Resources.Strings.General.Configuration.ConfigurationName,
            Pangolin.Resources.Strings.General.Configuration.ConfigurationNick,
            Pangolin.Resources.Strings.General.Configuration.ConfigurationDesc,
            "Pangolin",
            "06 | Model")
        { }

        public override Guid ComponentGuid => new Guid("067339fa-44c5-4356-b8dc-5551eb040aa6");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PluginSettingsComponent;

        private string forcePreviewScaleKey = "FORCEPREVIEWSCALE";

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("ForcePreviewScale", "FPS", "Scaling factor for the force preview arrows.", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { }

        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            instancesInSolution = 0;

            var document = OnPingDocument();
            if (document != null)
            {
                // Objects that are not components give null for Locked, which is not false, so
                // they are never counted.
                foreach (var obj in document.Objects)
                {
                    if (obj.ComponentGuid == ComponentGuid)
                    {
                        if ((obj as GH_Component)?.Locked == false)
                        {
                            instancesInSolution++;
                        }
                    }
                }
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // With several values on the input only the first iteration applies its value; later
            // ones just warn.
            if (DA.Iteration != 0)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Note: only one configuration is applicable at any given time, any more is ignored.");
                return;
            }

            if (instancesInSolution != 1)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only one of these components is sensible in a single solution.");
                return;
            }

            var forcePreviewScale = 1d;
            var i = 0;

            DA.GetData(i++, ref forcePreviewScale);

            DataTypes.LoadDisplayProxy.ScalingFactor = forcePreviewScale;
        }

        public override bool Write(GH_IWriter writer)
        {
            // Saves the shared factor as it is now, not a value owned by this instance.
            writer.SetDouble(forcePreviewScaleKey, DataTypes.LoadDisplayProxy.ScalingFactor);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            var forcePreviewScaleDouble = 1d;
            // A file without the key leaves the current factor unchanged.
            if (reader.TryGetDouble(forcePreviewScaleKey, ref forcePreviewScaleDouble))
            {
                DataTypes.LoadDisplayProxy.ScalingFactor = forcePreviewScaleDouble;
            }
            return base.Read(reader);
        }
    }
}
