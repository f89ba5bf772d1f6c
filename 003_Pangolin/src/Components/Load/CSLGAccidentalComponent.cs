/*
 * Grasshopper component that produces an accidental load group from a single name input.
 * SolveInstanceDerived reads the name at index 0. It then either renames the object at modifyIndex
 * in ownedCSObjects, after checking that its OwnerGuid matches this instance, or constructs a new
 * group. The result is returned wrapped for the load-group output.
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

  public class CSLGAccidentalComponent : CSObjectCreatorComponent<LoadGroup>
  {

    public CSLGAccidentalComponent() : base( LoadGroupStrings.LGAccidentalComponent_Name, LoadGroupStrings.LGAccidentalComponent_Nick, LoadGroupStrings.LGAccidentalComponent_Desc, "Pangolin", "05 | Load" )
    {
    }

    protected override Bitmap Icon => Properties.Resources.LoadGroupAccidentalComponent;

    /// <summary>
    /// Septenary exposure places the component in the seventh section of its ribbon panel.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.septenary;

    public override Guid ComponentGuid => new Guid("a4285cd7-3dc6-44dd-93b0-7d8988d36af0");

    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
    }

    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
      pManager.AddParameter(new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created NorroRex Accidental Load Group.", GH_ParamAccess.item);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived( IGH_DataAccess DA )
    {
      // Read input data
      var name = "";
      int i = 0;
      // The name input defaults to an empty string, so this read still succeeds when nothing is
      // wired.
      if (!DA.GetData<string>(i++, ref name)) return null;

      Accidental newLoadGroup = null;

      // On reuse only Name is reapplied, and no owner GUID is set on either path here.
      if (modifyIndex < ownedCSObjects.Count)
      {
        if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
        {
          throw new Exception("Component instance-object owner object GUID mismatch!");
        }

        // The cast assumes the owned object at this index is an Accidental; any other type throws
        // InvalidCastException.
        newLoadGroup = (Accidental)ownedCSObjects[modifyIndex++];
        newLoadGroup.Name = name;
      }
      else
      {
        newLoadGroup = new Accidental(name);
      }

      GH_Goo<LoadGroup> goo = new LoadGroupType(newLoadGroup);

      return goo;
    }
  }
