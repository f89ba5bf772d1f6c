/*
 * Builds or updates a FrameCornerWizard model object from an on/off flag and a list of model
 * portions, and returns it wrapped as a CSModelObjectType. An existing wizard in ownedCSObjects at
 * modifyIndex is edited in place and modifyIndex advances; otherwise a new wizard owned by this
 * component instance is created.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using static Pangolin.Resources.Strings.Struct.FrameCornerWizard;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Components;

public class FrameCornerWizardComponent : CSObjectCreatorComponent<IModelObject>
{
  public FrameCornerWizardComponent() : base(FrameCornerWizard_Name, FrameCornerWizard_Nick, FrameCornerWizard_ComponentDescription, "Pangolin", "06 | Model")
  {

  }
  protected override System.Drawing.Bitmap Icon => Properties.Resources.FrameCornerSettingsComponent;

  public override Guid ComponentGuid => new Guid("1623fcdd-b72a-49fb-b09a-1353d4b62c37");

  protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
  {
    int index = 0;

    pManager.AddBooleanParameter("On", "O", "Should be the FrameCornerWizard be on or off?", GH_ParamAccess.item, true); index++;
    pManager.AddParameter(new ModelPortionParam(), "Portions", "P", "Which model portions should be considered by the wizard.", GH_ParamAccess.list); index++;
  }

  protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
  {
    pManager.AddParameter(new CSModelObjectParam(), "FrameCornerWizard", "F", "The created NorroRex FrameCornerWizard settings. Note: there can be only one frame corner wizard object in a norrorex modell.", GH_ParamAccess.item);
  }

  protected override GH_Goo<IModelObject> SolveInstanceDerived(IGH_DataAccess DA)
  {
    int index = 0;
    bool on = false;
    List<ModelPortionType> modelPortionGoos = new List<ModelPortionType>();

    // The index++ inside each call reads slot 0 and then slot 1; a failed read returns null.
    if (!DA.GetData(index++, ref on)) { return null; }
    if (!DA.GetDataList(index++, modelPortionGoos)) { return null; }


    List<ModelPortion> modelportions = new List<ModelPortion>();
    // Null goo items, or items whose Value is null, are skipped with an error, but the solve goes
    // on with the remaining portions.
    foreach (ModelPortionType modelPortionGoo in modelPortionGoos)
    {
      ModelPortion mpGoo = modelPortionGoo?.Value;

      if (mpGoo != null) modelportions.Add(mpGoo);
      else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "An item that is not a model portion can not be assigned as a portion.");
    }

    FrameCornerWizard fcw;
    // On the reuse path, the stored object must belong to this component instance or an exception
    // is thrown, and modifyIndex then advances past the reused slot.
    if (modifyIndex < ownedCSObjects.Count)
    {
      if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) { throw new Exception("Component instance-object owner object GUID mismatch!"); }

      fcw = (FrameCornerWizard) ownedCSObjects[modifyIndex++];
      fcw.On = on;
      // The list is cleared so that the refill below replaces the earlier portions instead of
      // appending to them.
      fcw.Portions.Clear();
    }
    else
    {
      fcw = new FrameCornerWizard(){ On = on };
      // A new wizard is tagged with this component's InstanceGuid, the value the reuse path checks
      // against.
      fcw.SetOwnerGuid(InstanceGuid, false);
    }

    // This runs for both paths, so a reused wizard and a new one end with the same portion list.
    foreach (ModelPortion mp in modelportions)
    {
      fcw.Portions.Add(mp);
    }

    return new CSModelObjectType(fcw);
  }
}
