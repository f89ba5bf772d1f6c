/*
 * Grasshopper component that gathers load combinations and design-check options into one
 * DesignSettings object and outputs it wrapped in a DesignSettingsType. RegisterInputParams adds
 * eleven inputs in a fixed order, and SolveInstance reads them back with a running index in that
 * same order, so adding, removing or moving an input means changing both methods. Before the
 * object is built, the cross-section check portion and the buckling portion are reconciled so that
 * both checks act on the same portion. The result is tagged with this component's instance GUID.
 */
using System;

using Grasshopper.Kernel;

using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Calculation.Design;

using Pangolin.Components.General;
using Pangolin.DataTypes.Calculation.Design;
using Pangolin.Parameters;
using Pangolin.Parameters.Calculation.Design;

using Strings = Pangolin.Resources.Strings.Calculation.DesignSettings;

namespace Pangolin.Components.Calculation
{
    public class DesignSettingsComponent : CSComponent
    {
        /// <summary>
        /// Each enum input name is given to both AddEnumParam and GetEnumParam, so registration and
        /// reading use the same string.
        /// </summary>
        const string bucklingFactorParamName = "BucklingFactor";
        const string khiParamName = "Khi";
        const string alphaUltParamName = "AlphaUlt";
        public override Guid ComponentGuid => ComponentGuidStatic;

        public static Guid ComponentGuidStatic => new Guid(Strings.DesignSettingsComponent_Guid);

        public DesignSettingsComponent() :
            base(Strings.DesignSettings_Name, Strings.DesignSettings_Nick, Strings.DesignSettings_Description, "Pangolin", "07 | Calculation")
        { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DesignSettingsComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Holds the index of the input just added, so the Optional flags below land on the
            // right parameter; it must be incremented after every add.
            int paramIndex = 0;

            pManager.AddParameter(new CSLoadCombinationParam(),
                Strings.LoadCombination_Name, Strings.LoadCombination_NickName,
                    Strings.LoadCombination_Description, GH_ParamAccess.list);
            paramIndex++;

            // The calculation order input defaults to first order, and its values come from
            // DesignOrder.
            AddEnumParam<DesignOrder>(pManager, paramIndex, "CalcOrder", "O", "Calculation order", GH_ParamAccess.item, DesignOrder.DesignSettings_FirstOrder);
            paramIndex++;

            pManager.AddParameter(new ModelPortionParam(),
                Strings.ModelPortion_Name, Strings.ModelPortion_NickName,
                    Strings.ModelPortion_Description, GH_ParamAccess.item);
            // The portion inputs are optional. SolveInstance ignores the GetData result for them,
            // so a missing portion stays null.
            pManager[paramIndex].Optional = true;
            paramIndex++;

            pManager.AddBooleanParameter(Strings.SteelCrossSectionCheck_Name, Strings.SteelCrossSectionCheck_NickName,
                Strings.SteelCrossSectionCheck_Description,
                GH_ParamAccess.item, true);
            paramIndex++;
            pManager.AddBooleanParameter(Strings.UseGm1_Name, Strings.UseGm1_NickName,
                Strings.UseGm1_Description,
                GH_ParamAccess.item, false);
            paramIndex++;
            pManager.AddBooleanParameter(Strings.BucklingCheck_Name, Strings.BucklingCheck_NickName,
                Strings.BucklingCheck_Description,
                GH_ParamAccess.item, true);
            paramIndex++;

            pManager.AddParameter(new ModelPortionParam(),
                Strings.BucklingPortion_Name, Strings.BucklingPortion_NickName,
                    Strings.BucklingPortion_Description, GH_ParamAccess.item);
            pManager[paramIndex].Optional = true;
            paramIndex++;
            // Defaults: Auto buckling factor, the smaller of Khi and Khi_LT, and the smallest
            // alpha-ult factor per beam.
            AddEnumParam<BucklingFactor>(pManager, paramIndex, bucklingFactorParamName, Strings.BucklingFactor_NickName, Strings.BucklingFactor_Description, GH_ParamAccess.item, BucklingFactor.Auto);
            paramIndex++;
            AddEnumParam<KhiReductionFactor>(pManager, paramIndex, khiParamName, Strings.KhiParam_NickName, Strings.KhiParam_Description, GH_ParamAccess.item, KhiReductionFactor.SmallerBetween_Khi_KhiLT);
            paramIndex++;
            AddEnumParam<AlphaUltKFactor>(pManager, paramIndex, alphaUltParamName, Strings.AlphaUlt_NickName, Strings.AlphaUlt_Description, GH_ParamAccess.item, AlphaUltKFactor.SmallestPerBeam);
            paramIndex++;
            pManager.AddBooleanParameter(Strings.ColdFormedChecks_Name, Strings.ColdFormedChecks_NickName,
                Strings.ColdFormedChecks_Description,
                GH_ParamAccess.item, true);
            paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new DesignSettingsParam(),
                Strings.DesignSettings_Name, Strings.DesignSettings_Nick,
                    Strings.DesignSettings_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            System.Collections.Generic.List<LoadCombination> combinations = new();
            ModelPortion checkPortion = null;
            bool crossSectionChecks = true;
            bool crossSectionGM1 = false;
            bool crossSectionBuckling = true;
            ModelPortion bucklingPortion = null;
            bool ec3Checks = true; 

            int paramIndex = 0;
            // The combination list is the only required input. If it cannot be read, the solve
            // stops and no output is set.
            if (!DA.GetDataList(paramIndex++, combinations)) { return; }
            DesignOrder order;
            // Enum inputs are read through GetEnumParam with no early exit at this point.
            GetEnumParam(paramIndex++, out order, DA, "CalcOrder");
            DA.GetData(paramIndex++, ref checkPortion);
            // The boolean inputs have defaults, so they normally resolve; a failed read still ends
            // the solve without output.
            if (!DA.GetData(paramIndex++, ref crossSectionChecks)) { return; }
            if (!DA.GetData(paramIndex++, ref crossSectionGM1)) { return; }
            if (!DA.GetData(paramIndex++, ref crossSectionBuckling)) { return; }
            DA.GetData(paramIndex++, ref bucklingPortion);
            BucklingFactor bucklingFactor;
            GetEnumParam(paramIndex++, out bucklingFactor, DA, bucklingFactorParamName);
            KhiReductionFactor khiFactor;
            GetEnumParam(paramIndex++, out khiFactor, DA, khiParamName);
            AlphaUltKFactor kFactor;
            GetEnumParam(paramIndex++, out kFactor, DA, alphaUltParamName);
            if (!DA.GetData(paramIndex++, ref ec3Checks)) { return; }

            // Checks whether both portions are given and differ by ModelPortion's != operator. If
            // so, an error is shown, but the component still outputs settings with the buckling
            // portion replaced. For example, check portion P1 and buckling portion P2 give an
            // error, and then both use P1.
            if (checkPortion is not null && bucklingPortion is not null && checkPortion != bucklingPortion)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.ModelPortionErrorMessage);

                bucklingPortion = checkPortion;
                //defensive behavior
            }
            // When only the check portion is set, the buckling check follows it. A lone buckling
            // portion is kept, and the check portion stays null.
            if (checkPortion is not null && bucklingPortion is null)
            {
                bucklingPortion = checkPortion;
            }

            DesignSettings designSettings = new()
            {
                SteelCrossSectionCheckPortion = checkPortion,
                SteelCrossSectionCheck = crossSectionChecks,
                SteelCrossSectionGm1 = crossSectionGM1,
                SteelCrossSectionBucklingCheck = crossSectionBuckling,
                BucklingCheckPortion = bucklingPortion,
                BucklingFactor = bucklingFactor,
                SteelSectionBucklingReductionFactor = khiFactor,
                SteelSectionBucklingUltimateFactor = kFactor,
                EN1993_1_3_Check = ec3Checks,
                Order = order
            };
            // Clears the list first so the settings hold exactly the input combinations, in input
            // order and with any duplicates kept.
            designSettings.Combinations.Clear();
            foreach (var combination in combinations)
            {
                designSettings.Combinations.Add(combination);
            }

            // Tags the settings with the GUID of this component instance.
            designSettings.SetOwnerGuid(InstanceGuid);
            DA.SetData(0, new DesignSettingsType(designSettings));
        }
    }

    /// <summary>
    /// This enum is separate from DesignOrder, which is the type the CalcOrder input actually
    /// registers and reads.
    /// </summary>
    public enum CalcOrder { FirstOrder, SecondOrder }
}
