/*
 * Grasshopper component that creates a crane load group with psi factors and a partial safety
 * factor. Input registration reuses the base factor overload with crane defaults of 1.0, 0.9 and
 * 0.0, then appends SafetyFactor at index 4. SolveInstanceDerived reads indexes 0 to 4 in that
 * order and narrows them to float. It then either updates the owned group at modifyIndex or builds
 * a new one.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using DalraVan.ModelObjects;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using Pangolin.Components.General;
using LoadGroupStrings = Pangolin.Resources.Strings.Loads.LoadGroup;

namespace Pangolin.Components.Load;

  public class CSLGCraneComponent : BaseCSLGVariableComponent<LoadGroup>
  {
    public CSLGCraneComponent() : base(LoadGroupStrings.CSLGCraneComponent_Name, LoadGroupStrings.CSLGCraneComponent_Nick, LoadGroupStrings.CSLGCraneComponent_Desc, "Pangolin", "05 | Load")
    {

    }
        
    protected override Bitmap Icon => Properties.Resources.LoadGroupCraneComponent;
    public override GH_Exposure Exposure => GH_Exposure.septenary;

    public override Guid ComponentGuid => new Guid("4085509b-6ea6-47f6-8d39-1fcbb4a186db");


    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // This registers Name, Combination, Frequent and Quasi at indexes 0 to 3 before
      // SafetyFactor, so the read order below must match.
      base.RegisterInputParams(pManager, 1.0, 0.9, 0.0);
      pManager.AddNumberParameter("SafetyFactor", "SF", "Safety factor (gamma.Q)", GH_ParamAccess.item, 1.35);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived(IGH_DataAccess DA)
    {
      // Read input data
      var name = "";
      double combFac = 0.0, freqFac = 0.0, quasiFac = 0.0, safetFac = 0.0;
      int i = 0;

      if (!DA.GetData(i++, ref name)) return null;
      if (!DA.GetData(i++, ref combFac)) return null;
      if (!DA.GetData(i++, ref freqFac)) return null;
      if (!DA.GetData(i++, ref quasiFac)) return null;
      if (!DA.GetData(i++, ref safetFac)) return null;

      // Factors are narrowed to float; 1.35 becomes the nearest float, not exactly 1.35.
      var combF = (float)combFac;
      var freqF = (float)freqFac;
      var quasiF = (float)quasiFac;
      var safetF = (float)safetFac;

      Crane newLoadGroup = null;

      if (modifyIndex < ownedCSObjects.Count)
      {
        if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
        {
          throw new Exception("Component instance-object owner object GUID mismatch!");
        }

        newLoadGroup = (Crane)ownedCSObjects[modifyIndex++];
        newLoadGroup.Name = name;
        newLoadGroup.CombinationFactor = combF;
        newLoadGroup.QuasiPermanentFactor = quasiF;
        newLoadGroup.FrequentLoadFactor = freqF;
        newLoadGroup.SafetyFactor = safetF;
      }
      else
      {
        // Constructor order is safety, combination, frequent, quasi, then name, not the input
        // order; the defaults give Crane(1.35, 1.0, 0.9, 0.0, name).
        newLoadGroup = new Crane(safetF, combF, freqF, quasiF, name);
      }

      GH_Goo<LoadGroup> goo = new LoadGroupType(newLoadGroup);

      return goo;
    }
  }
