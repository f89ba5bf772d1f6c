/*
 * For one beam, load combination and calculation order, outputs the beam's displacement result as
 * separate lists for translations, rotations, warping and local rotation. It also outputs the
 * displacement object itself. It first takes the first BeamResult that refers back to the beam. It
 * then picks the load-combination result whose combination has the same InstanceGuid as the input.
 * The enum input then chooses between the first-order and second-order displacement. A missing
 * result at any stage ends the solve with an error message and empty outputs.
 */
using Grasshopper.Kernel;
using Pangolin.Components.Calculation;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Parameters.Result;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Result.DisplacementResult;
using static Pangolin.Resources.Strings.Struct.Beam;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static Pangolin.Resources.Strings.Loads.LoadCombination;

namespace Pangolin.Components.Result
{
  public class DisplacementResultComponent : CSComponent
  {
    public override Guid ComponentGuid => new("2240e0e4-1e17-4d61-b15c-021438fdacd2");

    /// <summary>
    /// This single name is used both when registering the enum input and when reading it back, so
    /// both places stay in step.
    /// </summary>
    const string calcOrderParamName = "CalcOrder";

    public DisplacementResultComponent() : base(
      DisplacementResultComponent_Name,
      DisplacementResultComponent_Nick,
      DisplacementResultComponent_Desc,
      "Pangolin",
      "07 | Calculation")
    {
    }

    protected override Bitmap Icon => Properties.Resources.DeformationResultsComponent;
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public override IEnumerable<string> Keywords => new string[] { "displacement", "displaced", "deformation", "deformed" };

    /// <summary>
    /// The counter i tracks the position of the next input, so AddEnumParam registers the
    /// calculation-order input at index 2.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      var i = 0;
      pManager.AddParameter(new CSBeamParam(), Beam_Nick, "B", "Beam returned from NorroRex.", GH_ParamAccess.item);
      i++;
      pManager.AddParameter(new CSLoadCombinationParam(), LoadCombinationNick, "LComb", "Load Combination of the results.", GH_ParamAccess.item);
      i++;
      // The input defaults to FirstOrder when nothing is connected.
      AddEnumParam<CalcOrder>(pManager, i, calcOrderParamName, "O", "First or second order calculation results.", GH_ParamAccess.item, CalcOrder.FirstOrder);      
      i++;
    }

    /// <summary>
    /// These ten outputs are filled by position in SolveInstance, from Parameters at 0 to the
    /// displacement object at 9.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter(
        "Parameters", 
        "P", 
        "Parameters of the result point on the beam's edge.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "X [mm]",
        "X",
        "Displacement along global X axis, in mm.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Y [mm]",
        "Y",
        "Displacement along global Y axis, in mm.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Z [mm]",
        "Z",
        "Displacement along global Z axis, in mm.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Rx [deg]",
        "Rx",
        "Rotation around global X axis, in degrees.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Ry [deg]",
        "Ry",
        "Rotation around global Y axis, in degrees.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Rz [deg]",
        "Rz",
        "Rotation around global Z axis, in degrees.",
        GH_ParamAccess.list);

      // Warping is given in rad/m, unlike the rotation outputs, which are in degrees.
      pManager.AddNumberParameter(
        "W [rad/m]",
        "W",
        "Warping, in rad/m.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Rxx [deg]",
        "Rz",
        "Rotation around local x axis, in degrees.",
        GH_ParamAccess.list);

      // This output carries the whole displacement, which DisplacedMeshComponent takes as its
      // input.
      pManager.AddParameter(
        new DisplacementParam(), 
        "Displacement",
        "D",
        "Displacement object, use this to generate a deformed mesh for the beam.",
        GH_ParamAccess.list);
    }

    /// <summary>
    /// Inputs are read in registration order, with i advancing after each read. A failed read
    /// returns at once.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var i = 0;
      Beam beam = null;
      if (!DA.GetData<Beam>(i++, ref beam)) return;
      
      LoadCombination loadComb = null;
      if (!DA.GetData<LoadCombination>(i++, ref loadComb)) return;

      // GetEnumParam reads input 2 by its registered name into calcOrder. A false result stops the
      // solve.
      if (!GetEnumParam<CalcOrder>(i++, out var calcOrder, DA, calcOrderParamName))
        return;

      var allResults = beam.GetBackRefHoldersWhere<BeamResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet);
      if (allResults.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the beam has no results: {beam.InstanceGuid}");
        return;
      }

      if (allResults.Count > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");

      var beamResult = allResults.First();
      // Combination results are matched by InstanceGuid rather than by object identity. No match
      // gives null, and two matches make SingleOrDefault throw.
      var lcrResult = beamResult.LoadCombinationResults.SingleOrDefault(lcr => lcr.LoadCombination.InstanceGuid == loadComb.InstanceGuid);

      if (lcrResult != null)
      {
        var j = 0;

        DisplacementResult? displacement = null;

        // Only FirstOrder and SecondOrder are handled. Any other enum value throws, which stops
        // the solve with an exception instead of a runtime message.
        switch(calcOrder)
        {
          case CalcOrder.FirstOrder:
            displacement = lcrResult.FirstOrderDisplacement;
            break;
          case CalcOrder.SecondOrder:
            displacement = lcrResult.SecondOrderDisplacement;
            break;
          default:
            throw new NotImplementedException($"Calculation order of {calcOrder} is not implemented for this component!");
        }

        // A null here means the chosen order has no stored displacement for this combination.
        if (displacement == null)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: no {calcOrder} displacement results for loadcombination {loadComb.Name} on beam {beam.Name}");
          
          return;
        }

        // Point parameters come from beamResult.Parameters, while the displacement lists come from
        // the chosen displacement.
        DA.SetDataList(j++, beamResult.Parameters);
        DA.SetDataList(j++, displacement.X);
        DA.SetDataList(j++, displacement.Y);
        DA.SetDataList(j++, displacement.Z);
        DA.SetDataList(j++, displacement.Rx);
        DA.SetDataList(j++, displacement.Ry);
        DA.SetDataList(j++, displacement.Rz);
        DA.SetDataList(j++, displacement.W);
        DA.SetDataList(j++, displacement.Rxx);
        // The displacement object is wrapped in DisplacementType so it can pass through
        // DisplacementParam.
        DA.SetData(j++, new DataTypes.Result.DisplacementType(displacement));
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the beam has no results for the specified load combination: {beam.InstanceGuid}");
    }
  }
}
