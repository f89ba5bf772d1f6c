/*
 * Builds a surface support that applies a surface-type support model over a whole structural
 * plate, and outputs it wrapped in a SupportPlateType. The inputs registered in
 * RegisterInputParams are read back in the same order by an incrementing index. The support's
 * polygon is taken from the plate, and its direction type comes from the plane and Use LCS inputs.
 * When an owned object exists at modifyIndex, it is updated in place rather than replaced.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Properties;
using Pangolin.Util;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Constants;
using System;
using System.Drawing;
using System.Linq;

namespace Pangolin.Components
{
    public class SupportPlateComponent : CSObjectCreatorComponent<SupportPlate>
    {
        public SupportPlateComponent() : base(Resources.Strings.Struct.SupportPlate.SupportPlateComponent_Name, Resources.Strings.Struct.SupportPlate.SupportPlateNick, Resources.Strings.Struct.SupportPlate.SupportPlateComponent_Desc, "Pangolin", "04 | Structural") { }
        public override Guid ComponentGuid => new Guid("ef54e456-73af-4c37-bfd5-4241e375c515");
        protected override Bitmap Icon => Properties.Resources.PlateSupportComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // index is counted, but no input here needs its slot; the registration order alone
            // fixes slots 0 to 4.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the support plate. If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            index++;

            pManager.AddParameter(new CSPlateParam(), "Plate", "P", "The supported structural plate.", GH_ParamAccess.item);
            index++;

            pManager.AddParameter(new CSSupportParam(), "Support model", "S", "The support model used for this support.", GH_ParamAccess.item);
            index++;

            // Has no effect on the direction type when Use LCS is true, since that type then
            // becomes Local.
            pManager.AddPlaneParameter("Coordinate System", "C", "The coordinate system of the support. If left empty, default world XY is used. If you wish to use the reference plate's local coordinate system, Specify true for \"Use Local Coordinate System\" instead. (in which case this parameter is irrelevant)", GH_ParamAccess.item, Plane.WorldXY);
            index++;

            pManager.AddBooleanParameter("Use LCS", "L", "Use Local Coordinate System. If set to true, the reference plate's local coordinate system will be used for the support, at the given point, overriding the provided coordinate system.", GH_ParamAccess.item, false);
            index++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSupportPlateParam(), Resources.Strings.Struct.SupportPlate.SupportPlateNick, "SP", "The created NorroRex support plate.", GH_ParamAccess.item);
        }

        protected override GH_Goo<SupportPlate> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int index = 0;
            string name = null;
            SupportType supportType = null;
            Plane plane = Plane.WorldXY;
            bool LCS = false;
            PlateType plateType = null; 

            // Any failed read returns null, leaving this iteration without output.
            if (!DA.GetData(index++, ref name)) return null;
            if (!DA.GetData(index++, ref plateType)) return null;
            if (!DA.GetData(index++, ref supportType)) return null;
            if (!DA.GetData(index++, ref plane)) return null;
            if (!DA.GetData(index++, ref LCS)) return null;

            Plate plate = plateType.Value;
            global::DalraVan.ModelObjects.Structural.Support support = supportType.Value;
            // Only surface support models fit a plate, so point and edge models are rejected with
            // an error.
            if (support.SupportType != eSupportType.SupportSurface)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The support model must be of surface support type.");
                return null;
            }

            // Follows the same rule as edge supports: Use LCS gives Local, an unchanged WorldXY
            // gives Global, and any other plane gives UserCoordSys.
            eDirectionType supportDirType = LCS ? eDirectionType.Local : plane == Plane.WorldXY ? eDirectionType.Global : eDirectionType.UserCoordSys;

            SupportPlate outCSObj;
            // Reuse path: the owned object must belong to this instance; its fields are
            // overwritten and modifyIndex advances. The polygon is re-read from the plate on every
            // solve.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");
                outCSObj = (SupportPlate) ownedCSObjects[modifyIndex++];
                outCSObj.Name = name;
                outCSObj.Plate = plate;
                outCSObj.Polygon = plate.Polygon;
                outCSObj.Support = support;
                // The coordinate system is written through its Value rather than by replacing the
                // LocalCoordinateSystem object.
                outCSObj.LocalCoordinateSystem.Value = plane.PlaneToPlane();
                outCSObj.DirectionType = supportDirType;
            }
            else outCSObj = new SupportPlate(support, plate, plate.Polygon, plane.PlaneToPlane(), supportDirType, name);
            // Runs on both paths, so newly constructed objects, whose constructor takes no GUID,
            // also receive this instance as owner.
            outCSObj.SetOwnerGuid(InstanceGuid, true);
            // Wraps the result for the CSSupportPlateParam output.
            return new SupportPlateType(outCSObj);
        }
    }
}
