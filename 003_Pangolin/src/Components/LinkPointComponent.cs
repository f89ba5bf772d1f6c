/*
 * Builds a structural link between two points in a Grasshopper component; each point must lie on a
 * reference edge that is given with it. Before solving, the degree/radian setting of the Rotation
 * input is cached, so the angle can be turned into radians. Inputs are read in registration order,
 * the ratio is clamped and each point is checked against its edge. An owned `LinkPoint` is then
 * updated in place, or a new one is made. An optional Z direction adds a signed rotation about the
 * link's local X axis on top of the Rotation input.
 */
using System;
using System.Linq;

using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Pangolin.Util;
using Pangolin.Parameters;
using Pangolin.DataTypes;

using CMath = DalraVan.CsMath;
using DalraVan.CsMath;

namespace Pangolin.Components
{
    /// <summary>
    /// Grasshopper component whose output per iteration is one `LinkPoint` defined by two points,
    /// their reference edges, a release, an interface ratio and a rotation.
    /// </summary>
    public class LinkPointComponent : BaseCSLayeredComponent<Link>
    {

        public LinkPointComponent()
          : base(
                Resources.Strings.Struct.LinkPoint.LinkPointComponent_Name,
                Resources.Strings.Struct.LinkPoint.LinkPointNick,
                Resources.Strings.Struct.LinkPoint.LinkPointComponent_Desc,
                "Pangolin",
                "04 | Structural")
        { }

        public override Guid ComponentGuid => new Guid("3dda8729-3661-4cb5-9eb6-553dfbb783b9");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LinkBetweenPointsComponent;

        /// <summary>
        /// These nine inputs follow the base class's inputs; `SolveInstanceLayeredDerived` reads
        /// them in this same order.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {

            pManager.AddTextParameter("Name", "N", "Name of the support point. If left empty, NorroRex will autogenerate an enumerated name based on the actual modell at import.", GH_ParamAccess.item, "");
            nextIndex++;

            pManager.AddParameter(new CSPointParam(), "LinkA", "A", "Start point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSPointParam(), "LinkB", "B", "End point of the link. (can be any point on the reference edge, not only the endpoints. Hint: can also be specified by a point support, or load on the edge (or a native gh point..))", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSEdgeParam(), "ARefEdge", "AE", "The edge containing the LinkA point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSEdgeParam(), "BRefEdge", "BE", "The edge containing the LinkB point. (Hint: can also directly attach a CSBeam param here)", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddParameter(new CSReleaseParam(), "Release", "R", "The Release model at the interface point.", GH_ParamAccess.item);
            nextIndex++;

            pManager.AddNumberParameter("InterfacePosition", "IP", "The position of the interface between the two endpoints, " +
                "specified as a ratio between 0 and 1, with 0 meaning right at LinkA point, 0.5 right in the midle, 1 right at LinkB, etc.",
                GH_ParamAccess.item, 0.0);
            nextIndex++;

            // Angle inputs can be shown in degrees or radians; `BeforeSolveInstanceDerived` finds
            // this one by the index stored here.
            pManager.AddAngleParameter("Rotation", "RO", "Eccentricity in Y direction.", GH_ParamAccess.item, 0.0);
            // `nextIndex` starts at the first index free after the base inputs and has gone up by
            // 7 so far, so this gives the Rotation input's absolute position.
            AngleParamIndex = nextIndex;
            nextIndex++;

            // `Vector3d.Unset` is the marker for "no direction given"; the solve only computes the
            // extra Z-direction rotation when the input differs from it.
            pManager.AddVectorParameter("Link Z direction", "LD", "the Z axis of the link. If left at unset, the link's local coordinate system is calculated as a line's would be (eg if the link is in XY plane, it's X axis will point along it's line, and Z axis along the world Z axis).", GH_ParamAccess.item, Rhino.Geometry.Vector3d.Unset);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLinkParam(), Resources.Strings.Struct.LinkPoint.LinkPointNick, "L", "The created NorroRex link between two points.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Shared between the pre-solve hook and the solve; it reflects the Rotation input's unit
        /// setting at the start of the current solution.
        /// </summary>
        bool useDegrees = false;
        int AngleParamIndex;

        /// <summary>
        /// Runs before the layered solve, so every iteration converts the angle using the same unit
        /// setting.
        /// </summary>
        protected override void BeforeSolveInstanceDerived()
        {
            useDegrees = (Params.Input[AngleParamIndex] as Grasshopper.Kernel.Parameters.Param_Number).UseDegrees;
        }

        protected override GH_Goo<Link> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            string Name = null;

            CSPointType LinkA = null;
            CSPointType LinkB = null;

            CSEdgeType LinkARef = null;
            CSEdgeType LinkBRef = null;

            ReleaseType Release = null;

            double interfaceRatio = 0;
            double rotation = 0;

            Rhino.Geometry.Vector3d rhZDir = Rhino.Geometry.Vector3d.Unset;

            // Each read advances `nextInput`; a failed read ends this iteration with no link.
            if (!DA.GetData(nextInput++, ref Name)) return null;

            if (!DA.GetData(nextInput++, ref LinkA)) return null;
            if (!DA.GetData(nextInput++, ref LinkB)) return null;

            if (!DA.GetData(nextInput++, ref LinkARef)) return null;
            if (!DA.GetData(nextInput++, ref LinkBRef)) return null;

            if (!DA.GetData(nextInput++, ref Release)) return null;

            if (!DA.GetData(nextInput++, ref interfaceRatio)) return null;
            if (!DA.GetData(nextInput++, ref rotation)) return null;

            if (!DA.GetData(nextInput++, ref rhZDir)) return null;

            // Clamped as in the line link; for example 1.3 becomes 1 and -0.2 becomes 0, each with
            // a remark.
            if (interfaceRatio < 0)
            {
                interfaceRatio = 0;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }
            else if (interfaceRatio > 1)
            {
                interfaceRatio = 1;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Interface Positon is capped between 0 and 1.");
            }

            // From here on `rotation` is in radians; a 90 input with degrees on becomes about
            // 1.5708.
            if (useDegrees) rotation = Rhino.RhinoMath.ToRadians(rotation);

            var lineRefA = LinkARef?.Value;
            var lineRefB = LinkBRef?.Value;

            var refALink = LinkA?.Value;
            var refBLink = LinkB?.Value;

            // A null point or edge, or a point that does not lie on its edge, stops the iteration;
            // the message names the iteration number to help find the bad data item.
            if (refALink is null || lineRefA is null || !lineRefA.IsPointOnEdge(refALink.Value))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided point LinkA is not on provided edge LinkARef (or either of them is invalid) on iteration: " + DA.Iteration);
                return null;
            }

            if (refBLink is null || lineRefB is null || !lineRefB.IsPointOnEdge(refBLink.Value))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided point LinkB is not on provided edge LinkBRef (or either of them is invalid) on iteration: " + DA.Iteration);
                return null;
            }

            // Points with no owner are claimed by this instance; points that already have an owner
            // keep it.
            if (refALink.OwnerGuid == Guid.Empty) refALink.SetOwnerGuid(InstanceGuid, false);
            if (refBLink.OwnerGuid == Guid.Empty) refBLink.SetOwnerGuid(InstanceGuid, false);

            LinkPoint result;

            // An owned object at `modifyIndex` is reused and updated in place, and the index
            // advances; otherwise a new `LinkPoint` is created.
            if (modifyIndex < ownedCSObjects.Count)
            {

                // A reused slot owned by another GUID aborts with an exception instead of being
                // overwritten.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid) throw new Exception("Component instance-object owner object GUID mismatch!");

                result = (LinkPoint)ownedCSObjects[modifyIndex++];

                result.Name = Name;
                result.LinkA = refALink;
                result.LinkB = refBLink;
                result.LinkARefEdge = lineRefA;
                result.LinkBRefEdge = lineRefB;

                // The reuse path sets the rotation in radians directly, while the constructor
                // below is given the same angle converted to degrees.
                result.RotationRad = rotation;

                result.InterfacePosition = interfaceRatio;

                // `Release` may be null here, and then a null release is passed on.
                result.Release = Release?.Value;
            }
            else result = new LinkPoint(refALink, refBLink, lineRefA, lineRefB, Release?.Value, interfaceRatio, CMath.MathUtil.RadToDeg(rotation), Name);

            double Zdirrotation = 0f;

            // The requested Z direction is projected onto the plane at right angles to the link's
            // X axis. The angle from the current Z axis to that projection comes from `Acos`, so
            // it lies between 0 and π. The sign is set by checking whether Z × projection points
            // along X.
            if (rhZDir != Rhino.Geometry.Vector3d.Unset)
            {
                var rhZDirParser = Util.Adapter.Vector3dToVector3d(rhZDir);

                var linkXUnitVector = result.LocalCoordSys.Value.X;
                var linkZUnitVector = result.LocalCoordSys.Value.Z;

                // Subtracting the X component leaves only the part of the requested direction that
                // a rotation about X can reach; for X=(1,0,0), the input (0,-1,1) becomes (0,-1,1)
                // and (1,0,1) becomes (0,0,1).
                Vector3D cleanedRhZDir = (rhZDirParser - (rhZDirParser).DotProduct(linkXUnitVector.UnitVector) * linkXUnitVector.UnitVector);
                Zdirrotation = Math.Acos(linkZUnitVector.UnitVector.DotProduct(cleanedRhZDir.UnitVector));

                var transformCheck = linkZUnitVector.CrossProduct(cleanedRhZDir).UnitVector;

                // With X=(1,0,0) and Z=(0,0,1), the target (0,-1,0) gives Z×target=(1,0,0), so the
                // angle stays +π/2. The target (0,1,0) gives (−1,0,0), so it becomes −π/2.
                if (!transformCheck.EqualsWithTolerance(linkXUnitVector, 0.0001)) Zdirrotation = -Zdirrotation;
            }

            // The Z-direction correction is added to the rotation already set from the Rotation
            // input; it stays 0 when no direction was given.
            result.RotationRad += Zdirrotation;

            // The link is stamped with this instance's GUID whether it was reused or new, so later
            // solves can find it in `ownedCSObjects`.
            result.SetOwnerGuid(InstanceGuid);

            return new LinkType(result);
        }
    }
}
