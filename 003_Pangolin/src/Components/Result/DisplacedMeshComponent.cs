/*
 * Produces displaced meshes of a beam from one displacement result, scaled so the shape can be
 * inspected. The beam is not an input. It is found by walking back-references from the
 * displacement to the LoadCombinationResult that owns it, then to that result's BeamResult, then
 * to its Beam. Mesh generation itself is handed to BeamType.CalculateMeshes, which receives the
 * displacement and the clamped scale.
 */
using Grasshopper.Kernel;
using Pangolin.Components.Calculation;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters.Result;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Result.DisplacedMesh;
using static Pangolin.Resources.Strings.Result.DisplacementResult;
using Pangolin.Resources.Strings.Struct;
using DalraVan.ModelObjects.Result;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components.Result
{
  public class DisplacedMeshComponent : CSComponent
  {
    public override Guid ComponentGuid => new("61e8d097-3df2-48b8-b086-533b273ef2a6");

    const string calcOrderParamName = "CalcOrder";

    public DisplacedMeshComponent() : base(
      DisplacedMeshComponent_Name,
      DisplacedMeshComponent_Nick,
      DisplacedMeshComponent_Desc,
      "Pangolin",
      "07 | Calculation")
    {
    }

    protected override Bitmap Icon => Properties.Resources.DeformedMeshComponent;
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    public override IEnumerable<string> Keywords => new string[] { "displacement", "displaced", "deformation", "deformed" };

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new DisplacementParam(), Displacement_Name, Displacement_Nick, Displacement_Description, GH_ParamAccess.item);
      // Scale defaults to 1.0 when the input is left unconnected.
      pManager.AddNumberParameter("Scale", "S", "Scaling of the displacement, use to exagerate displacement shapes for visual inspection of the displacement trends.", GH_ParamAccess.item, 1.0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter(
        "Mesh",
        "M",
        "Displaced mesh.",
        GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var i = 0;
      DisplacementResult disp = null;
      if (!DA.GetData<DisplacementResult>(i++, ref disp)) return;

      double scale = 1.0;
      if (!DA.GetData<double>(i++, ref scale)) return;

      // Scales below 1 are raised to 1 with a warning; for example, 0.5 becomes 1.0, so the shape
      // is never shrunk.
      if (scale < 1.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: Scale must be at least 1.");
        scale = 1.0;
      }

      // SingleOrDefault gives null when no owner exists and throws when more than one does. The
      // null-conditional chain turns any missing link into a null beam, which is handled below.
      var beam = disp.GetBackRefHoldersWhere<LoadCombinationResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet).SingleOrDefault()?.GetBackRefHoldersWhere<BeamResult>(DalraVan.ModelObjects.General.eReferenceType.eNotSet)?.SingleOrDefault()?.Beam;
      

      var j = 0;

      if(beam == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not find beam to deform with the displacement.");
        return;
      }

      // One displacement yields a list of meshes for the one beam found.
      DA.SetDataList(j++, new BeamType(beam).CalculateMeshes(disp, scale));
 
    }
  }
}
