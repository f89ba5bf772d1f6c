/*
 * Reads a beam and a load combination and outputs the beam's buckling results for that combination
 * as three lists: the alpha-crit eigen factors, the sensitivity factors and the buckling shape
 * displacements. It looks up the result objects that back-reference the beam and uses the first
 * one. From that result it picks the load-combination result whose combination has the same
 * InstanceGuid as the input. If the beam has no result, or the result has no entry for the
 * combination, it reports an error and sets no outputs. If the beam has more than one result, it
 * warns and still uses the first.
 */
using System;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Result;
using Pangolin.Parameters;
using Pangolin.Parameters.Result;
using static Pangolin.Resources.Strings.Result.BucklingResult;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using System.Linq;

namespace Pangolin.Components.Result
{
    /// <summary>
    /// Provides the functionality to return output data stored by the specified Beam.
    /// </summary>
    public class BucklingResultComponent : CSComponent
    {
        public override Guid ComponentGuid => new Guid("3870fecd-7757-4bab-a81d-f43146b7595e");

        public BucklingResultComponent()
            : base(BucklingResultComponent_Name, BucklingResultComponent_Nick, BucklingResultComponent_Desc,
            "Pangolin", "07 | Calculation")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BucklingResultsComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int i = 0;
            pManager.AddParameter(new CSBeamParam(), Pangolin.Resources.Strings.Struct.Beam.Beam_Name, Pangolin.Resources.Strings.Struct.Beam.Beam_Nick, "Beam returned from NorroRex.", GH_ParamAccess.item); i++;
            pManager.AddParameter(new CSLoadCombinationParam(), Pangolin.Resources.Strings.Loads.LoadCombination.LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item); i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // SolveInstance writes outputs by index 0, 1, 2, so this registration order must match
            // the order of the SetDataList calls.
            pManager.AddNumberParameter("Alpha.crit", "A", "Alpha crit eigen factors of the buckling shapes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Sensitivity", "MRF", "Model Relevance Factors, Buckling sensitivity of the specified beam for the buckling shapes.", GH_ParamAccess.list);
            pManager.AddParameter(new DisplacementParam(),
                "Buckling shape", "BS", "Buckling shape displacements.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int i = 0;
            Beam beam = null;
            LoadCombination lComb = null;

            // Both inputs are required and are read by index in registration order. If either is
            // missing, the solve ends with no outputs and no message.
            if (!DA.GetData(i++, ref beam)) return;
            if (!DA.GetData(i++, ref lComb)) return;

            // Read the required results
            List<BeamResult> results = beam.GetBackRefHoldersWhere<BeamResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet);

            // Without any result there is nothing to read; returning here also keeps First() below
            // from running on an empty list.
            if (results.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results: " + beam.InstanceGuid);
                return; // can't do anything ..
            }
            else if (results.Count > 1)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");

            // The combination is matched by InstanceGuid, not by reference, so an equal copy of
            // the combination still finds its result. SingleOrDefault yields null when nothing
            // matches and throws if two entries share the GUID.
            LoadCombinationResult loadCombinationResult = results.First().LoadCombinationResults.SingleOrDefault(
                    (lcr) => lcr.LoadCombination.InstanceGuid == lComb.InstanceGuid);

            if (loadCombinationResult != null)
            {
                var bucklingEigenFactors = loadCombinationResult.BucklingEigenValues;
                var bucklingSensitivityFactors = loadCombinationResult.BucklingSensitivityFactors;

                var bucklingShapes = loadCombinationResult.BucklingDisplacements;

                // The index is reset because it was advanced while reading inputs; output indices
                // start again at 0.
                i = 0;
                DA.SetDataList(i++, bucklingEigenFactors);
                DA.SetDataList(i++, bucklingSensitivityFactors);
                // Each raw displacement is wrapped in DisplacementType so the list fits the
                // DisplacementParam output registered third.
                DA.SetDataList(i++, bucklingShapes.Select(d => new DisplacementType(d)));

            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: the beam has no results for the specified load combination: " + beam.InstanceGuid);
        }
    }
}
