/*
 * Grasshopper component that produces an accidental snow load group from a name alone.
 * SolveInstanceDerived reads the name at index 0. If this component already owns an object at
 * modifyIndex, it checks that object's OwnerGuid, renames it and advances modifyIndex; otherwise
 * it constructs a fresh AccidentalSnow. Either way the group is wrapped for the single load-group
 * output.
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

  public class CSLGAccidentalSnowComponent : CSObjectCreatorComponent<LoadGroup>
  {

    public CSLGAccidentalSnowComponent() : base( LoadGroupStrings.LGAccidentalSnowComponent_Name, LoadGroupStrings.LGAccidentalSnowComponent_Nick, LoadGroupStrings.LGAccidentalSnowComponent_Desc, "Pangolin", "05 | Load" )
    {
    }

    protected override Bitmap Icon => Properties.Resources.LoadGroupAccidentalSnowComponent;

    public override GH_Exposure Exposure => GH_Exposure.septenary;

    public override Guid ComponentGuid => new Guid("0af32c72-f8cb-4c70-9f3c-5345ab6df306");

    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      pManager.AddTextParameter("Name", "N", "Name of the created load group", GH_ParamAccess.item, "");
    }

    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
      pManager.AddParameter(new CSLoadGroupParam(), "CSLoadGroup", "LG", "The created NorroRex AccidentalSnow Load Group.", GH_ParamAccess.item);
    }

    protected override GH_Goo<LoadGroup> SolveInstanceDerived( IGH_DataAccess DA )
    {
      // Read input data
      var name = "";
      int i = 0;
      // With an empty-string default, this read fails only in unusual input states, and then the
      // solve yields null.
      if (!DA.GetData<string>(i++, ref name)) return null;

      AccidentalSnow newLoadGroup = null;

      if (modifyIndex < ownedCSObjects.Count)
      {
        if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
        {
          // This is thrown when the owned object's OwnerGuid differs from this instance, so no
          // other component's group is renamed.
          throw new Exception("Component instance-object owner object GUID mismatch!");
        }

        // The cast assumes the owned object at this index is an AccidentalSnow; any other type
        // throws InvalidCastException.
        newLoadGroup = (AccidentalSnow)ownedCSObjects[modifyIndex++];
        newLoadGroup.Name = name;
      }
      else
      {
        newLoadGroup = new AccidentalSnow(name);
      }

      GH_Goo<LoadGroup> goo = new LoadGroupType(newLoadGroup);

      return goo;
    }
  }
