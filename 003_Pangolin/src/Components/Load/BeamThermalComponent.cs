/*
 * Grasshopper component that builds a beam thermal load from a name, load case, beam, three
 * temperatures and a direction choice. SolveInstanceDerived reads the inputs by position and
 * rejects input where all three temperatures are equal. It then either refills the object at
 * modifyIndex in ownedCSObjects, when this component already owns one there, or creates a new
 * load, and wraps the result for output. Input registration order and the read counter must stay
 * in step.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using Pangolin.Parameters;
using Pangolin.Components.General;
using BeamThermalStrings = Pangolin.Resources.Strings.Loads.BeamThermal;

namespace Pangolin.Components.Load;

  public class BeamThermalComponent : CSObjectCreatorComponent<BeamThermal>
  {
    public BeamThermalComponent() : base(BeamThermalStrings.BeamThermalComponent_Name, BeamThermalStrings.BeamThermalNick, BeamThermalStrings.BeamThermalComponent_Desc, "Pangolin", "05 | Load")
    {
    }

    protected override Bitmap Icon => Properties.Resources.BeamThermalLoadComponent;

    public override Guid ComponentGuid => new Guid("b86bb6d1-5331-4989-ba07-1c15ca34222b");
    
    /// <summary>
    /// The values 1 and 2 are set explicitly because SolveInstanceDerived casts this enum straight
    /// to ThermalDirection by its integer value.
    /// </summary>
    public enum ThermalDirectionUI
    {
        TopBottom = 1,
        LeftRight = 2
    }
    private const string DirParamName = "Direction";
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        // ordNum counts registered inputs, so AddEnumParam receives 6, the position of the
        // direction input.
        int ordNum = 0;
        pManager.AddTextParameter( "Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
        ordNum++;
        pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
        ordNum++;
        pManager.AddParameter(new CSBeamParam(), "Beam", "B", "The beam on which this load should act.", GH_ParamAccess.item);
        ordNum++;
        // All three temperatures default to 20, which alone triggers the no-load warning, so at
        // least one must change.
        pManager.AddNumberParameter("T1 [C]", "T1", "Top or left side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20.0);
        ordNum++;
        pManager.AddNumberParameter("T2 [C]", "Y", "Bottom or right side temperature (depending on DirectionType setting), in Celsius.", GH_ParamAccess.item, 20.0);
        ordNum++;
        pManager.AddNumberParameter("Tref [C]", "Tref", "Environment reference temperature.", GH_ParamAccess.item, 20.0);
        ordNum++;
        AddEnumParam<ThermalDirectionUI>(pManager,ordNum, DirParamName, "D", "Thermal direction. Top is aligned to the positive Z axis of the beam crosssection's plane, Left is aligned to the negative Y axis of the beam crosssection's plane.", GH_ParamAccess.item, ThermalDirectionUI.TopBottom);
        ordNum++;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter( new BeamThermalParam(), "BeamThermal", "BT", "The created NorroRex beam thermal Load.", GH_ParamAccess.item);
    }

    protected override GH_Goo<BeamThermal> SolveInstanceDerived(IGH_DataAccess DA)
    {
        string name = "";
        LoadCase loadCase = null;
        Beam beam=null;
        double t1 = 0;
        double t2 = 0;
        double tref = 0;
    
        ThermalDirectionUI directionType = ThermalDirectionUI.TopBottom;
         

        int i = 0;
        // Each failed read returns null. LoadCase and Beam have no default, so nothing is produced
        // until both are wired.
        if (!DA.GetData(i++, ref name)) return null;
        if (!DA.GetData(i++, ref loadCase)) return null;
        if (!DA.GetData(i++, ref beam)) return null;
        if (!DA.GetData(i++, ref t1)) return null;
        if (!DA.GetData(i++, ref t2)) return null;
        if (!DA.GetData(i++, ref tref)) return null;
        
        if (!GetEnumParam(i++, out directionType, DA, DirParamName)) return null;
        // The cast goes by underlying number: TopBottom (1) and LeftRight (2) become the
        // ThermalDirection members with those values.
        var smadDirType = (ThermalDirection) directionType;

        // This is an exact double comparison: 20, 20, 20 warns and returns null, while 20, 20.001,
        // 20 passes.
        if (t1 == t2 && t2 == tref)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No load provided!");
            return null;
        }

        BeamThermal newLoad = null;

        // On reuse, the object at modifyIndex is updated in place and modifyIndex advances, so the
        // next iteration takes the next owned object. A mismatched OwnerGuid throws instead of
        // editing an object owned elsewhere.
        if (modifyIndex < ownedCSObjects.Count)
        {
            if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
            {
                throw new Exception("Component instance-object owner object GUID mismatch!");
            }

            newLoad = (BeamThermal)ownedCSObjects[modifyIndex++];
            newLoad.Name = name;
            newLoad.LoadCase = loadCase;
            newLoad.Beam = beam;
            newLoad.Direction = smadDirType;
            // Temperatures are narrowed to float, so digits beyond float precision are lost.
            newLoad.T1 = (float)t1;
            newLoad.T2 = (float)t2;
            newLoad.Tref = (float)tref;
        }
        else
        {
            newLoad = new BeamThermal()
            {
                LoadCase = loadCase,
                Beam = beam,
                T1 = (float)t1,
                T2 = (float)t2,
                Tref = (float)tref,
                Direction = smadDirType,
                Name = name,
            };
        }

        // This runs on both paths with this component's InstanceGuid, the value the reuse check
        // compares OwnerGuid against.
        newLoad.SetOwnerGuid(InstanceGuid, true);

        GH_Goo<BeamThermal> goo = new BeamThermalType(newLoad);
        return goo;
    }
  }
