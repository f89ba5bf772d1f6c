/*
 * Reads one beam and fans the steel design check of its first attached result out to sixteen list
 * outputs. The component finds the result by asking the beam for the BeamResult objects that refer
 * back to it. If there are none, it reports an error. If there is more than one, it warns and uses
 * the first. Outputs are written by a running index rather than by name, so their order in
 * SolveInstance must match the order in RegisterOutputParams. If the first result has no steel
 * design, no output is written and an error is raised.
 */
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Resources.Strings.Loads;
using static Pangolin.Resources.Strings.Result.DesignResult;
using static Pangolin.Resources.Strings.Struct.Beam;
using DalraVan.Constants;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Structural;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components.Result
{
  public class DesignResultComponent : CSComponent
  {
    /// <summary>
    /// Grasshopper identifies this component in saved definitions by this fixed GUID, so changing
    /// it breaks existing files that contain the component.
    /// </summary>
    public override Guid ComponentGuid => new("bcc358d3-3159-4211-8bf8-73b04ac9e923");

    /// <summary>
    /// The name, nickname and description come from string resources. The last two arguments place
    /// the component on the Pangolin tab, in the calculation panel.
    /// </summary>
    public DesignResultComponent() : base(
      DesignResultComponent_Name,
      DesignResultComponent_Nick,
      DesignResultComponent_Desc,
      "Pangolin",
      "07 | Calculation")
    {
    }

    protected override Bitmap Icon => Properties.Resources.DesignCheckResultsComponent;
    /// <summary>
    /// Secondary exposure puts the component in the panel's second group.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    
    /// <summary>
    /// The beam input uses item access, so Grasshopper runs SolveInstance once for each beam
    /// supplied.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      var i = 0;
      pManager.AddParameter(
        new CSBeamParam(),
        Beam_Nick,
        "B",
        "Beam returned from NorroRex.",
        GH_ParamAccess.item);
    }

    /// <summary>
    /// SolveInstance fills these sixteen outputs by position, from 0 for Parameters to 15 for the
    /// torsion result. Any output added, removed or moved here must be matched there.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter(
        "Parameters",
        "P",
        "Parameters of the result point on the beam's edge.",
        GH_ParamAccess.list);

      // This output uses the plugin's load-combination parameter, so SolveInstance wraps each
      // combination before writing it.
      pManager.AddParameter(new CSLoadCombinationParam(),
        "Combinations",
        "C",
        "Significant combinations.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Sign. Result",
        "RS",
        "Significant results.",
        GH_ParamAccess.list);

      // The SC and SPC outputs are text because SolveInstance converts the check identifiers to
      // strings with ToString.
      pManager.AddTextParameter(
        "Sign. check",
        "SC",
        "Describes which design check's result is the significant result.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Stab. Result",
        "RStab",
        "Global Stability check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Plast. Result",
        "RPlast",
        "Plastic interaction check results.",
        GH_ParamAccess.list);
      
      pManager.AddTextParameter(
        "Sign. plast. check",
        "SPC",
        "Describes which plastic interaction check's result is the significant plastic result.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Cons. Result",
        "RCons",
        "Conservative interaction check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "El. Result",
        "REl",
        "Elastic check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Pure Result",
        "RPure",
        "Pure (internal force) check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Pure N Result",
        "RN",
        "Pure normal force check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Pure My Result",
        "RMy",
        "Pure My bending check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Pure Mz Result",
        "RMz",
        "Pure Mz bending check results.",
        GH_ParamAccess.list);
      
      pManager.AddNumberParameter(
        "Pure Vy Result",
        "RVy",
        "Pure Vy shear check results.",
        GH_ParamAccess.list);
      
      pManager.AddNumberParameter(
        "Pure Vz Result",
        "RVz",
        "Pure Vz shear check results.",
        GH_ParamAccess.list);

      pManager.AddNumberParameter(
        "Pure T Result",
        "RT",
        "Pure torsion check results.",
        GH_ParamAccess.list);
    }

    /// <summary>
    /// Steps: read the beam, find its BeamResult back-references, pick the first, then write every
    /// field of its steel design check. Each early return leaves all outputs empty.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var i = 0;
      
      Beam beam = null;
      // If the beam input is empty or cannot be converted, GetData returns false and the solve
      // stops without messages or outputs.
      if (!DA.GetData<Beam>(i++, ref beam)) return;

      // The query collects the BeamResult objects holding a reference to this beam, keeping only
      // references of type eNotSet.
      var designs = beam.GetBackRefHoldersWhere<BeamResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet);
      if (designs.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: the beam has no results: {beam.InstanceGuid}");
        return;
      }

      // Several results are not an error. The solve goes on with whichever result the query
      // returned first.
      if (designs.Count > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: the beam has more than one associated result. Only the first one is returned.");

      var designElement = designs.First();
      // DesignSteelBeam holds the design check values. It can be null when no design was run for
      // this result.
      var blret = designElement.DesignSteelBeam;

      if (blret != null)
      { 
          // Output indexes start again from 0, independent of the input index i.
          var j = 0;
          DA.SetDataList(j++, designElement.ElementEndParameters);
          // Each raw combination is wrapped in LoadCombinationType so it can pass through the
          // CSLoadCombinationParam output.
          DA.SetDataList(j++, blret.Combination.Select(lc => new Pangolin.DataTypes.LoadCombinationType(lc)));
          DA.SetDataList(j++, blret.R_Sign);
          // Check identifiers are turned into text one by one, keeping the same order and count as
          // the source collection.
          DA.SetDataList(j++, blret.SignVer.Select(f => f.ToString()));
          DA.SetDataList(j++, blret.R_Stab);
          DA.SetDataList(j++, blret.R_Plast);
          // SignPlForm is converted to text the same way, to fill the SPC output.
          DA.SetDataList(j++, blret.SignPlForm.Select(f => f.ToString()));
          DA.SetDataList(j++, blret.R_Cons);
          DA.SetDataList(j++, blret.R_El);
          DA.SetDataList(j++, blret.R_Pure);
          DA.SetDataList(j++, blret.R_Pure_N);
          DA.SetDataList(j++, blret.R_Pure_My);
          DA.SetDataList(j++, blret.R_Pure_Mz);
          DA.SetDataList(j++, blret.R_Pure_Vy);
          DA.SetDataList(j++, blret.R_Pure_Vz);
          DA.SetDataList(j++, blret.R_Pure_T);
      }
      else
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: no design results on beam {beam.Name}"); 
    }
  }
}
