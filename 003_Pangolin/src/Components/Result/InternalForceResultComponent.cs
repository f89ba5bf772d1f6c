/*
 * Outputs the internal forces of one beam for a chosen load combination and calculation order.
 * Each force component becomes a separate list, alongside the parameters of the result points. It
 * looks up the first BeamResult that refers back to the beam. It then finds the load-combination
 * result with the same combination InstanceGuid as the input. The calculation-order enum selects
 * the first-order or second-order force. Missing beam results, combination results or forces each
 * end the solve with an error and no outputs.
 */
using Grasshopper.Kernel;
using Pangolin.Components.Calculation;
using Pangolin.Components.General;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Resources.Strings.Loads;
using static Pangolin.Resources.Strings.Result.InternalForceResult;
using static Pangolin.Resources.Strings.Struct.Beam;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Structural;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components.Result
{
  public class InternalForceResultComponent : CSComponent
  {
    public override Guid ComponentGuid => new("1db2b388-8aa9-4754-9345-5494aee8b3eb");

    /// <summary>
    /// The same constant names the enum input at registration and at read time.
    /// </summary>
    const string calcOrderParamName = "CalcOrder";

    public InternalForceResultComponent() : base(
      InternalForceResultComponent_Name,
      InternalForceResultComponent_Nick,
      InternalForceResultComponent_Desc,
      "Pangolin",
      "07 | Calculation")
    {
    }

    protected override Bitmap Icon => Properties.Resources.InternalForceResultsComponent;
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    /// <summary>
    /// Three inputs: beam at 0, load combination at 1, and calculation order at 2, with FirstOrder
    /// as the default.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      var i = 0;
      pManager.AddParameter(new CSBeamParam(), Beam_Nick, "B", "Beam returned from NorroRex.", GH_ParamAccess.item);
      i++;
      pManager.AddParameter(new CSLoadCombinationParam(), LoadCombination.LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item);
      i++;
      AddEnumParam<CalcOrder>(pManager, i, calcOrderParamName, "O", "First or second order calculation results.", GH_ParamAccess.item, CalcOrder.FirstOrder);
      i++;
    }

    /// <summary>
    /// SolveInstance writes these eight outputs by position. Parameters comes first, followed by N,
    /// Vy, Vz, My, Mz, T and B.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter(
        "Parameters",
        "P",
        "Parameters of the result point on the beam's edge.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "N [kN]",
        "N",
        "Normal force, in kN.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Vy [kN]",
        "Vy",
        "Shear force in local y direction, in kN.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Vz [kN]",
        "Vz",
        "Shear force in local z direction, in kN.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "My [kNm]",
        "My",
        "Bending moment around local y, in kNm.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Mz [kNm]",
        "Mz",
        "Bending moment around local z, in kNm.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "T [kNm]",
        "T",
        "Torsion around local x, in kNm.",
        GH_ParamAccess.list);

      // The bimoment is in kNm², unlike the other moments, which are in kNm.
      pManager.AddNumberParameter(
        "B [kNm2]",
        "B",
        "Bimoment, in kNm2.",
        GH_ParamAccess.list);
    }

    /// <summary>
    /// Reads the inputs in order and resolves the result chain beam, BeamResult,
    /// LoadCombinationResult, ForceResult. It then writes the force lists.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var i = 0;
      Beam beam = null;
      if (!DA.GetData<Beam>(i++, ref beam)) return;

      DalraVan.ModelObjects.Load.LoadCombination loadComb = null;
      // The fully qualified model type is read here, not a Pangolin wrapper, so the comparison
      // below uses the model object's InstanceGuid.
      if (!DA.GetData<DalraVan.ModelObjects.Load.LoadCombination>(i++, ref loadComb)) return;

      if (!GetEnumParam<CalcOrder>(i++, out var calcOrder, DA, calcOrderParamName))
        return;

      var allResults = beam.GetBackRefHoldersWhere<BeamResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet);
      if (allResults.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the beam has no results: {beam.InstanceGuid}");
        return;
      }

      // With several results, only a warning is raised and the first one found is used.
      if (allResults.Count > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");

      var beamResult = allResults.First();
      // The match is by InstanceGuid. No match yields null, which is reported below, and duplicate
      // matches make SingleOrDefault throw.
      var lcrResult = beamResult.LoadCombinationResults.SingleOrDefault(lcr => lcr.LoadCombination.InstanceGuid == loadComb.InstanceGuid);

      if (lcrResult != null)
      {
        
        ForceResult? force = null;

        // Enum values other than FirstOrder and SecondOrder throw NotImplementedException instead
        // of adding a runtime message.
        switch (calcOrder)
        {
          case CalcOrder.FirstOrder:
            force = lcrResult.FirstOrderForce;
            break;
          case CalcOrder.SecondOrder:
            force = lcrResult.SecondOrderForce;
            break;
          default:
            throw new NotImplementedException($"Calculation order of {calcOrder} is not implemented for this component!");
        }

        var j = 0;

        // A null force means the selected order was not computed or stored for this combination.
        if (force == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: no {calcOrder} force results for loadcombination {loadComb.Name} on beam {beam.Name}");

          return;
        }

        // The point parameters come from ElementEndParameters, and the force lists follow at
        // indexes 1 to 7.
        DA.SetDataList(j++, beamResult.ElementEndParameters);
        DA.SetDataList(j++, force.N);
        DA.SetDataList(j++, force.Vy);
        DA.SetDataList(j++, force.Vz);
        DA.SetDataList(j++, force.My);
        DA.SetDataList(j++, force.Mz);
        DA.SetDataList(j++, force.T);
        DA.SetDataList(j++, force.B);
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the beam has no results for the specified load combination: {beam.InstanceGuid}");
    }
  }
}
