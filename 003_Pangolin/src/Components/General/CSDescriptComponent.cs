/*
 * Builds a descript output from a file path and a tree of `name=value` text lines, which are
 * parsed into a dictionary of predefined variables. SolveInstance drives the flow.
 * FillInputParameters reads both inputs and hands the text tree to GetParsedPredefinedVariables,
 * which calls PredefinedVariablesParser and raises each collected message as a warning.
 * InstantiateDescript then copies the path and the dictionary into a DescriptInfo, which must pass
 * IsValid before it is wrapped in a DescriptType and set on the single output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.General;
using Pangolin.Properties;
using Pangolin.Resources.Strings.General;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Pangolin.Components.General
{
    public class CSDescriptComponent : CSComponent
    {
        private class InputParameters
        {
            public FileInfo FilePath { get; set; }
            public Dictionary<string, string> PredefinedVariables { get; set; }
        }

        public CSDescriptComponent() : base(Descript.DescriptComponentName, Descript.DescriptNick, Descript.DescriptComponentDesc, "Pangolin", "08 | I/O") { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DescriptComponent;
        public override Guid ComponentGuid => new Guid(Descript.Component_Guid);

        protected override void RegisterInputParams(GH_InputParamManager parameterManager)
        {
            parameterManager.AddTextParameter(Descript.FileNameParam_Name, Descript.FileNameParam_Nick, Descript.FileNameParam_Description, GH_ParamAccess.item);
            // Tree access with a default of "" makes this input optional; an empty string gives no
            // pairs, because the parser skips empty lines without a message.
            parameterManager.AddTextParameter(Descript.PreDefParamName, Descript.PreDefParamNick, Descript.PreDefParamDescription, GH_ParamAccess.tree, "");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DescriptParam(), Descript.OutParamName, Descript.OutParamNick, Descript.OutParamDescription, GH_ParamAccess.item);
        }

        InputParameters FillInputParameters(IGH_DataAccess dataAccess)
        {
            string filePath = "";
            int loopCount = 0;
            // The non-short-circuit `|` makes both reads run even when the first one fails, with
            // loopCount indexing inputs 0 and 1. A failure of either read raises the same
            // file-not-found error and returns null.
            if (!dataAccess.GetData(loopCount++, ref filePath) | !dataAccess.GetDataTree(loopCount++, out GH_Structure<GH_String> predefinedVariables))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Descript.FileNotFoundErrorMessage);
                return null;
            }
            Dictionary<string, string> predefinedVariablesParsed = GetParsedPredefinedVariables(predefinedVariables);

            // FileInfo is built from the text as given; it does not check here that the file
            // exists.
            return new InputParameters() { FilePath = new FileInfo(filePath), PredefinedVariables = predefinedVariablesParsed };
        }

        Dictionary<string, string> GetParsedPredefinedVariables(GH_Structure<GH_String> predefinedVariables)
        {
            var predefinedVariavlesParsed = new Dictionary<string, string>();
            var errorMessages = new List<string>();
            // Every item in every branch is parsed in turn, and the indexer lets later items
            // overwrite earlier keys. For example, items "a=1" and "a=2" give a="2" with no
            // warning, while one item "a=1\na=2" gives a="2" plus a duplicate warning from the
            // parser.
            predefinedVariables.Cast<GH_String>().ToList().ForEach(inputString =>
            {
                foreach (var pair in PredefinedVariablesParser.ParsePredefinedVariables(inputString.ToString(), errorMessages))
                {
                    predefinedVariavlesParsed[pair.Key] = pair.Value;
                }
            });
            // Parse problems are raised only as warnings, so the valid pairs still reach the
            // output.
            if (errorMessages.Count > 0)
            {
                errorMessages.ForEach(message => this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message));
            }
            return predefinedVariavlesParsed;
        }

        private DescriptInfo InstantiateDescript(InputParameters inputParameters)
        {
            return new DescriptInfo { FilePath = inputParameters.FilePath, PredefinedVariables = inputParameters.PredefinedVariables };
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            var inputParameters = FillInputParameters(dataAccess);
            if (inputParameters == null) { return; }
            var descriptInfo = InstantiateDescript(inputParameters);
            if (descriptInfo == null) { return; }
            // An invalid DescriptInfo raises an error naming the iteration index and leaves this
            // iteration's output empty.
            if (!descriptInfo.IsValid())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Warning: created descript code  with following index is invalid: " + dataAccess.Iteration.ToString());
                return;
            }
            dataAccess.SetData(0, new DescriptType(descriptInfo));
        }
    }
}
