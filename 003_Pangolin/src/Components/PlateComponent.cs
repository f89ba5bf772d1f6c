/*
 * Creates a plate from a polygon, a thickness, a concrete or steel material, an average finite
 * element size, a name and an optional structural group. The base layered component registers its
 * own inputs first and passes the index where these begin. Each solve validates thickness and
 * element size and then either updates the next owned plate or creates a new one.
 */
using DalraVan.ModelObjects.Structural;
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using static Pangolin.Resources.Strings.Struct.Plate;
using Grasshopper.Kernel.Types;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using Pangolin.DataTypes.Structure.Material;

namespace Pangolin.Components;
public class PlateComponent : BaseCSLayeredComponent<Plate>
{
	public PlateComponent() : base(Plate_Name, Plate_Nick, Plate_ComponentDescription, "Pangolin", "04 | Structural") { }

	#region Set up input and outut
	/// <summary>
	/// nextIndex starts at the first input index free after the base class inputs. It is advanced
	/// after each add so that pManager[nextIndex] refers to the parameter just added.
	/// </summary>
	protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
	{
		pManager.AddParameter(new Pangolin.Parameters.CSPolygonParam(), "Polygon", "P", "NorroRex Polygon.", GH_ParamAccess.item); nextIndex++;
		pManager.AddNumberParameter("Thickness", "T", "Thickness of the plate. The reference polygon is always at the middle line of the plate solid.", GH_ParamAccess.item, 200); nextIndex++;
		pManager.AddGenericParameter("Material", "M", "Material object in NorroRex model.", GH_ParamAccess.item); nextIndex++;
		pManager.AddNumberParameter("Average FE Size", "F", "The avereage finite element edge size.", GH_ParamAccess.item, 500); nextIndex++;
		pManager.AddTextParameter("Name", "N", "Name of the created structural member. If left empty, once loaded into NorroRex, it will create autoincremented name for it based on the actual open NorroRex model.", GH_ParamAccess.item, ""); nextIndex++;
		// The structural group is the only optional input here. The others have defaults or must
		// be supplied.
		pManager.AddParameter(new Pangolin.Parameters.StructuralGroupParam(), "StructuralGroup", "SG", "NorroRex StructuralGroup. By default does not belong to any.", GH_ParamAccess.item); pManager[nextIndex].Optional = true; nextIndex++;
	}

	protected override void RegisterOutputParams(GH_OutputParamManager pManager)
	{
		pManager.AddParameter(new Parameters.CSPlateParam(), "Plate", "P", "NorroRex Plate", GH_ParamAccess.item);
	}

	protected override GH_Goo<Plate>? SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
	{
		CSPolygonType polyT = null;
		string name = "";
		double thickness = 0;
		double avgFESize = 0;
		StructuralGroup sg = null;

		if (!DA.GetData(nextInput++, ref polyT))
			return null;

		if (!DA.GetData(nextInput++, ref thickness))
			return null;

		if (!GetMaterial(DA, nextInput++, out IMaterial material)) return null;

		if (!DA.GetData(nextInput++, ref avgFESize))
			return null;

		if (!DA.GetData(nextInput++, ref name)) return null;
		// The result is ignored, so an unconnected group input leaves sg null, meaning no group.
		DA.GetData(nextInput++, ref sg);

		// Zero and negative thickness are rejected before any plate is touched.
		if (thickness <= 0)
		{
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Plate thickness must be > {0.0001}");
			return null;
		}

		if (avgFESize <= 0)
		{
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Finite element edge length must be > {0.0001}");
			return null;
		}

		// This only warns and the plate is still produced. The defaults trigger it: 500 < 10 ×
		// 200.
		if (avgFESize < 10 * thickness)
			AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Warning: very small finite element size, smaller than 10 * thickness is not recomended.");

		var polygon = polyT.Value;
		Plate plate;
		// Reused plates get every property overwritten in place. New plates are stamped with this
		// component's InstanceGuid.
		if (modifyIndex < ownedCSObjects.Count)
		{
			if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
				throw new Exception("Component instance-object owner object GUID mismatch!");
			plate = (Plate)ownedCSObjects[modifyIndex++];
			plate.Polygon = polygon;
			plate.Material = material;
			plate.Name = name;
			plate.Thickness = thickness;
			plate.AverageEdgeLength = avgFESize;
		}
		else
		{
			plate = new Plate(polygon, material, thickness, avgFESize, name);
			plate.SetOwnerGuid(InstanceGuid, false);
		}
		// Assigned in both branches, so disconnecting the group input clears it from a reused
		// plate.
		plate.StructuralGroup = sg;

		return new PlateType(plate);
	}

	/// <summary>
	/// Accepts only concrete or steel wrappers and unwraps their Value. Any other input returns
	/// false, and the solve then ends with no output and no runtime message.
	/// </summary>
	private static bool GetMaterial(IGH_DataAccess DA, int nextInput, out IMaterial material)
	{
		material = null;
		object materialObj = null;
		if (!DA.GetData<object>(nextInput, ref materialObj))
			return false;
		ConcreteType ct = materialObj as ConcreteType;
		if (ct != null)
			material = ct.Value;
		else
		{
			var sp = materialObj as SteelType;
			if (sp != null)
				material = (sp!).Value;
		}
		return material != null;
	}
	#endregion

	protected override System.Drawing.Bitmap Icon => Pangolin.Properties.Resources.PlateOnPolygonComponent;

	public override Guid ComponentGuid => new("0c6e23df-c80f-4bc5-9426-f026a9e39743");
}
