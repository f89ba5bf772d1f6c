/*
 * Creates a release type with stiffness in eight directions: X, Y, Z, XX, YY, ZZ and warping W.
 * Each solve reads the name and eight numbers, converts negative stiffness to infinity, and then
 * either overwrites the next owned release or constructs a new one.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using static Pangolin.Resources.Strings.Struct.Release;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Structural;

namespace Pangolin.Components;
public class ReleaseComponent : Components.General.CSObjectCreatorComponent<Release>
{
	public ReleaseComponent() : base(ReleaseComponent_Name, ReleaseNick, ReleaseComponent_Desc, "Pangolin", "04 | Structural") { }

	protected override System.Drawing.Bitmap Icon => Properties.Resources.ReleaseComponent;

	public override Guid ComponentGuid => new Guid("25005cd1-425b-49ff-b6e3-9c97e0e14de4");

	protected override void RegisterInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTextParameter("Name", "N", "Name of the release type", GH_ParamAccess.item, "Custom release");
		// Every stiffness input defaults to −1, so an untouched component produces a release that
		// is fixed in all directions.
		pManager.AddNumberParameter("X [kN/mm]", "X", "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("Y [kN/mm]", "Y", "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("Z [kN/mm]", "Z", "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("XX[kN/mm]", "XX", "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("YY[kN/mm]", "YY", "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("ZZ[kN/mm]", "ZZ", "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
		pManager.AddNumberParameter("W[kN/mm]", "W", "Stiffnes W (warping), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1);
	}

	protected override void RegisterOutputParams(GH_OutputParamManager pManager)
	{
		pManager.AddParameter(new Parameters.CSReleaseParam(), ReleaseName, ReleaseNick, "The created NorroRex release type.", GH_ParamAccess.item);
	}

	protected override GH_Goo<Release>? SolveInstanceDerived(IGH_DataAccess DA)
	{
		int i = 0;

		string? name = null;
		// Inputs are read by position in registration order: name, then X, Y, Z, XX, YY, ZZ, W.
		double x = 0, y = 0, z = 0, xx = 0, yy = 0, zz = 0, w = 0;

		if (!DA.GetData(i++, ref name)) return null;
		if (!DA.GetData(i++, ref x)) return null;
		if (!DA.GetData(i++, ref y)) return null;
		if (!DA.GetData(i++, ref z)) return null;
		if (!DA.GetData(i++, ref xx)) return null;
		if (!DA.GetData(i++, ref yy)) return null;
		if (!DA.GetData(i++, ref zz)) return null;
		if (!DA.GetData(i++, ref w)) return null;
		// Negative input means fixed and is stored as positive infinity. Zero stays 0, meaning
		// free, and positive values pass through unchanged as semi-rigid stiffness. For example,
		// −1 becomes ∞, 0 stays 0 and 2.5 stays 2.5.
		x = x < 0 ? double.PositiveInfinity : x;
		y = y < 0 ? double.PositiveInfinity : y;
		z = z < 0 ? double.PositiveInfinity : z;
		xx = xx < 0 ? double.PositiveInfinity : xx;
		yy = yy < 0 ? double.PositiveInfinity : yy;
		zz = zz < 0 ? double.PositiveInfinity : zz;
		w = w < 0 ? double.PositiveInfinity : w;

		Release rel;
		// When an owned release remains, it must carry this component's InstanceGuid or this
		// throws. It is then updated field by field and modifyIndex advances to the next one.
		if (modifyIndex < ownedCSObjects.Count)
		{
			if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
				throw new Exception("Component instance-object owner object GUID mismatch!");
			rel = (Release)ownedCSObjects[modifyIndex++];
			rel.Name = name;
			rel.X = x;
			rel.Y = y;
			rel.Z = z;
			rel.XX = xx;
			rel.YY = yy;
			rel.ZZ = zz;
			rel.W = w;
		}
		else
		{
			// Built from the converted values, so infinity and zero reach the release exactly as
			// in the reuse branch.
			rel = new Release(name, x, y, z, xx, yy, zz, w);
		}

		return new ReleaseType(rel);
	}
}
