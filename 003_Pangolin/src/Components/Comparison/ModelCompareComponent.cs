/*
 * Compares a main model with a secondary model and splits the result into five models: unchanged,
 * deleted, added, changed as found in the main model, and changed as found in the secondary model.
 * A comparator is built with the builder's default configuration on every solve. Inputs and
 * outputs are looked up by their Name strings rather than by index, so the names used in the
 * Register methods and in SolveInstance must stay identical. A missing input raises an error and
 * leaves all outputs unset.
 */
using System;
using Grasshopper.Kernel;
using ModelComparer.ModelComparison;
using Pangolin.Components.General;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.General;
using Pangolin.Resources.Strings.General;
using ModelCompare = Pangolin.Resources.Strings.General.ModelCompare;

namespace Pangolin.Components.Comparison
{
    public class ModelCompareComponent : CSComponent
    {
        /// <summary>
        /// Placed in the "06 | Model" subcategory alongside the object comparer.
        /// </summary>
        public ModelCompareComponent() : base(ModelCompare.Component_Name, ModelCompare.Component_Nick, ModelCompare.Component_Description, "Pangolin", "06 | Model")
        { }

        public override Guid ComponentGuid => new Guid(ModelCompare.Component_Guid);

        protected override System.Drawing.Bitmap Icon => Properties.Resources.CompareModelComponent;

        protected override void RegisterInputParams(GH_InputParamManager parameterManager)
        {
            //Main model
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Main_Name, ModelCompare.Main_NickName,
                                          ModelCompare.Main_Description, GH_ParamAccess.item);

            //Seondary model
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Secondary_Name, ModelCompare.Secondary_NickName,
                                          ModelCompare.Secondary_Description, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager parameterManager)
        {
            //unchanged
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Unchanged_Name, ModelCompare.Unchanged_NickName,
                                          ModelCompare.Unchanged_Description, GH_ParamAccess.item);

            //deleted
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Deleted_Name, ModelCompare.Deleted_NickName,
                                          ModelCompare.Deleted_Description, GH_ParamAccess.item);

            //added
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Added_Name, ModelCompare.Added_NickName,
                                          ModelCompare.Added_Description, GH_ParamAccess.item);

            //Changed Main
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Changed_Main_Name, ModelCompare.Changed_Main_NickName,
                                          ModelCompare.Changed_Main_Description, GH_ParamAccess.item);

            //Secondary
            parameterManager.AddParameter(new NorroRexModelParam(), ModelCompare.Changed_Secondary_Name, ModelCompare.Changed_Secondary_NickName,
                                          ModelCompare.Changed_Secondary_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            // A new comparator is built on each solve, so no comparison state carries over between
            // runs.
            NorroRexModelComparator modelComparator = new NorroRexModelComparator.Builder().Build();

            NorroRexModelType modelA = null;
            // The GetData result is not checked here; the null test below decides instead, since
            // modelA stays null when nothing arrives.
            dataAccess.GetData(ModelCompare.Main_Name, ref modelA);

            if (modelA is null)
            {
                // The error text names the empty input, and the solve stops before any output is
                // written.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty " + ModelCompare.Main_Name + " input!");
                return;
            }

            NorroRexModelType modelB = null;
            dataAccess.GetData(ModelCompare.Secondary_Name, ref modelB);

            if (modelB is null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty " + ModelCompare.Secondary_Name + " input!");
                return;
            }
            // The main model is passed as the first argument, which is why ChangedA feeds the main
            // output and ChangedB the secondary one below.
            var result = modelComparator.Compare(modelA.Value, modelB.Value);

            // Each part of the result is turned back into a model with AsModel and wrapped, so
            // every output can be passed on like any other model.
            dataAccess.SetData(ModelCompare.Unchanged_Name, new NorroRexModelType(result.Unchanged.AsModel));
            dataAccess.SetData(ModelCompare.Deleted_Name, new NorroRexModelType(result.Deleted.AsModel));
            dataAccess.SetData(ModelCompare.Added_Name, new NorroRexModelType(result.Added.AsModel));
            dataAccess.SetData(ModelCompare.Changed_Main_Name, new NorroRexModelType(result.ChangedA.AsModel));
            dataAccess.SetData(ModelCompare.Changed_Secondary_Name, new NorroRexModelType(result.ChangedB.AsModel));
        }

    }
}
