/*
 * Creates a TaperedMember from a name, start and end heights, a placement format and an
 * eccentricity adjustment mode, and outputs it wrapped in TaperedMemberType. Both heights must be
 * strictly positive, otherwise an error is raised and nothing is output. The component derives
 * from CSComponent, so each solve builds a fresh TaperedMember and does not reuse earlier
 * instances. The new member is stamped with this component's InstanceGuid as owner.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.Struct.TaperedMember;

using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Components
{
  /// <summary>
  /// Provides the functionality to create a tapering in NorroRex
  /// </summary>
  public class TaperingComponent : CSComponent
  {
    public TaperingComponent()
      : base(TaperingComponent_Name, TaperingNick, TaperingComponent_Desc, "Pangolin", "04 | Structural")
    {
    }

    protected override System.Drawing.Bitmap Icon =>
      Properties.Resources.TaperedBeamComponent;

    public override Guid ComponentGuid => new Guid("63b6a268-8134-419e-9d08-90d3ab1cb9f4");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      int i = 0;
      pManager.AddTextParameter("Name", "N", "Name of the Tapering", GH_ParamAccess.item, "");
      i++;
      pManager.AddNumberParameter("Start Height [mm]", "SH", "Height of the Tapered beam at the start", GH_ParamAccess.item);
      i++;
      pManager.AddNumberParameter("End Height [mm]", "EH", "Height of the Tapered beam at the end", GH_ParamAccess.item);
      i++;
      // If nothing is wired, the defaults are Bottom placement and SecOriginal, which keeps the
      // original section eccentricity.
      AddEnumParam(pManager, i, "Format", "F", "Format of the Tapering, eg.: bottom, top, symmetric.", GH_ParamAccess.item, Placement.Bottom); i++;
      AddEnumParam(pManager, i, "Eccentricity Adjustment", "EA", "How the tapering should adjust the beams eccentricity. Eg.: SecSmaller: the beam's reference edge will go through the smaller end section's centroid.", GH_ParamAccess.item, TaperedEccAdjustment.SecOriginal); i++;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new TaperedMemberParam(), TaperingNick, "T", "The created NorroRex tapering.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int i = 0;
      string name = null;
      Placement format = Placement.Bottom;
      TaperedEccAdjustment eccAdjustment = TaperedEccAdjustment.SecOriginal;
      double startHeight, endHeight;
      startHeight = endHeight = 0.0;

      // The inputs are read in the order they were registered, and any failed read ends the solve
      // with no output.
      if (!DA.GetData(i++, ref name)) return;
      if (!DA.GetData(i++, ref startHeight)) return;
      if (!DA.GetData(i++, ref endHeight)) return;
      if (!GetEnumParam(i++, out format, DA, "Format, F")) return;
      if (!GetEnumParam(i++, out eccAdjustment, DA, "Eccentricity Adjustment, EA")) return;

      // Zero is rejected as well as negatives. For example, SH 300 with EH 0 gives the error and
      // no member.
      if (startHeight <= 0.0 || endHeight <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Start and end height must be larger 0");
        return;
      }

      // The heights are narrowed from double to float, so they keep only single precision.
      var result = new TaperedMember(null, (float)startHeight, (float)endHeight, format, eccAdjustment, name);
      // This stamps the new member with this component's InstanceGuid as its owner.
      result.SetOwnerGuid(InstanceGuid, false);

      DA.SetData(0, new TaperedMemberType(result));
    }
  }
}
