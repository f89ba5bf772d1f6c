/*
 * Builds or updates a load combination object from a Grasshopper component's inputs: a name,
 * parallel lists of load cases and factors, a combination type, analysis flags and optional result
 * settings. Inputs are registered and read back in the same positional order, so the counter-based
 * indices in both methods must stay aligned. Each solve either reuses the next object this
 * component already owns, unlinking its old combination items and overwriting its fields, or
 * creates a new one. Either way it then builds one item per case–factor pair, stamps the
 * component's instance GUID as owner and wraps the result for the output.
 */
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters.Calculation.Analysis;
using Pangolin.Parameters;
using DalraVan.Constants;
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using System.Drawing;
using System.Linq;
using System;
using System.Collections.Generic;
using Pangolin.Resources.Strings.Loads;
using LoadCombination = Pangolin.Resources.Strings.Loads.LoadCombination;
using LoadCombinationObject = DalraVan.ModelObjects.Load.LoadCombination;
using LoadCombinationType = DalraVan.Constants.LoadCombinationType;

namespace Pangolin.Components.Load
{
    public class CSLoadCombinationComponent : CSObjectCreatorComponent<LoadCombinationObject>
    {
        public CSLoadCombinationComponent() : base(
            LoadCombination.LoadCombinationComponent_Name,
            LoadCombination.LoadCombinationNick,
            LoadCombination.LoadCombinationComponent_Desc,
            "Pangolin",
            "05 | Load"
        )
        { }

        public override Guid ComponentGuid => ComponentGuidStatic;
        public static Guid ComponentGuidStatic => new Guid(LoadCombination.LoadCombinationComponent_Guid);
        protected override Bitmap Icon => Properties.Resources.LoadCombinationComponent;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // j tracks the index of the parameter just added and is read only by AddEnumParam and
            // the Optional flag, so an input added without incrementing it shifts those calls onto
            // the wrong parameter.
            var j = 0;
            pManager.AddTextParameter(LoadCombination.Name_Name, LoadCombination.Name_NickName, LoadCombination.Name_Description, GH_ParamAccess.item, "");
            j++;
            pManager.AddParameter(new CSLoadCaseParam(), LoadCombination.LoadCases_Name, LoadCombination.LoadCases_NickName, LoadCombination.LoadCases_Description, GH_ParamAccess.list);
            j++;
            pManager.AddNumberParameter(LoadCombination.Factors_Name, LoadCombination.Factors_NickName, LoadCombination.Factors_Description, GH_ParamAccess.list);
            j++;
            // The default ULS_Other matches the local default in SolveInstanceDerived.
            AddEnumParam(pManager, j, LoadCombination.Type_Name, LoadCombination.Type_NickName, LoadCombination.Type_Description, GH_ParamAccess.item, LoadCombinationType.ULS_Other);
            j++;
            pManager.AddBooleanParameter(LoadCombination.Calculate_Name, LoadCombination.Calculate_NickName, LoadCombination.Calculate_Description, GH_ParamAccess.item, true);
            j++;
            pManager.AddBooleanParameter(LoadCombination.FirstOrder_Name, LoadCombination.FirstOrder_NickName, LoadCombination.FirstOrder_Description, GH_ParamAccess.item, true);
            j++;
            pManager.AddBooleanParameter(LoadCombination.SecondOrder_Name, LoadCombination.SecondOrder_NickName, LoadCombination.SecondOrder_Description, GH_ParamAccess.item, false);
            j++;
            pManager.AddIntegerParameter(LoadCombination.EigenValueNum_Name, LoadCombination.EigenValueNum_NickName, LoadCombination.EigenValueNum_Description, GH_ParamAccess.item, 0);
            j++;
            pManager.AddBooleanParameter(LoadCombination.BucklingSensitivity_Name, LoadCombination.BucklingSensitivity_NickName, LoadCombination.BucklingSensitivity_Description, GH_ParamAccess.item, false);
            j++;
            pManager.AddParameter(new ResultSettingsParam(),
                LoadCombination.ResultSettings_Name,
                LoadCombination.ResultSettings_NickName,
                LoadCombination.ResultSettings_Description,
                GH_ParamAccess.item);
            // Here j is 9, the result settings input; it is the only optional input, which is why
            // its read below is unchecked.
            pManager[j].Optional = true;
            j++;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadCombinationParam(), LoadCombination.Output_LoadCombinationName, LoadCombination.Output_LoadCombinationNickName, LoadCombination.Output_LoadCombinationDescription, GH_ParamAccess.item);
        }

        protected override GH_Goo<LoadCombinationObject> SolveInstanceDerived(IGH_DataAccess DA)
        {
            var name = "";
            var loadCases = new List<LoadCaseType>();
            var factors = new List<double>();
            var type = LoadCombinationType.ULS_Other;
            var calculate = true;
            var firstOrder = true;
            var secondOrder = false;
            var eigenValueNum = 0;
            var bucklingSensitivity = false;
            ResultSettings resultSettings = null;

            var i = 0;
            // Each read advances i, so the order must match RegisterInputParams; a failed read of
            // any required input ends the solve with no output.
            if (!DA.GetData(i++, ref name)) return null;
            if (!DA.GetDataList(i++, loadCases)) return null;
            if (!DA.GetDataList(i++, factors)) return null;
            if (!GetEnumParam(i++, out type, DA, "Type")) return null;
            if (!DA.GetData(i++, ref calculate)) return null;
            if (!DA.GetData(i++, ref firstOrder)) return null;
            if (!DA.GetData(i++, ref secondOrder)) return null;
            if (!DA.GetData(i++, ref eigenValueNum)) return null;
            if (!DA.GetData(i++, ref bucklingSensitivity)) return null;
            DA.GetData(i++, ref resultSettings);

            // Cases and factors are paired by position, so the counts must match: three cases with
            // two factors is an error and produces nothing.
            if (loadCases.Count != factors.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, LoadCombination.NumberErrorMessage);
                return null;
            }
            // A negative count only warns; the value is still stored unchanged.
            if (eigenValueNum < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, LoadCombination.NegativeEigenValueWarningMessage);
            }

            // With no settings connected, a default instance is created and marked with this
            // component's GUID, passing false as the flag where the combination itself gets true.
            if (resultSettings == null)
            {
                resultSettings = new();
                resultSettings.SetOwnerGuid(InstanceGuid, false);
            }

            LoadCombinationObject loadCombination;
            // Reuse path: owned objects are consumed in order through modifyIndex, which is
            // advanced after each one so a later call takes the following object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // A reused object must carry this instance's GUID; otherwise an exception is
                // thrown instead of overwriting it.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception(LoadCombination.MismatchGuidExceptionMessage);

                loadCombination = (LoadCombinationObject)ownedCSObjects[modifyIndex++];
                loadCombination.Name = name;
                loadCombination.Type = type;
                loadCombination.Calculate = calculate;
                loadCombination.FirstOrder = firstOrder;
                loadCombination.SecondOrder = secondOrder;
                loadCombination.EigenValueNum = eigenValueNum;
                loadCombination.BucklingSensitivity = bucklingSensitivity;
                loadCombination.ResultSettings = resultSettings;

                // Items owned by the reused combination are unlinked from both the combination and
                // their case before new ones are created below, so the previous pairs are not left
                // pointing at it.
                foreach (var item in loadCombination.GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.eOwnedBy))
                {
                    item.LoadCombination = null;
                    item.LoadCase = null;
                }
            }
            else
            {
                loadCombination = new LoadCombinationObject(name, type)
                {
                    Calculate = calculate,
                    FirstOrder = firstOrder,
                    SecondOrder = secondOrder,
                    EigenValueNum = eigenValueNum,
                    BucklingSensitivity = bucklingSensitivity,
                    ResultSettings = resultSettings,
                };

            }

            // One item per index j: cases [A, B] with factors [1.35, 1.5] give items (A, 1.35) and
            // (B, 1.5). The constructed item is not kept in a local.
            for (var j = 0; j < loadCases.Count; j++)
            {
                new LoadCombItem(loadCombination, loadCases[j].Value, factors[j]);
            }
            loadCombination.SetOwnerGuid(InstanceGuid, true);
            
            // Qualified with DataTypes because the bare name LoadCombinationType is aliased to the
            // constants enum used for the type input.
            return new DataTypes.LoadCombinationType(loadCombination);
        }
    }
}
