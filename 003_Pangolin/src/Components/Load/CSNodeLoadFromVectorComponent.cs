/*
 * Grasshopper component that turns a force vector and a bending-moment vector into a node load
 * acting at a point on a beam or plate. Inputs are read in the same order they are registered, the
 * load's axes are resolved at the action point, and both vectors are projected onto those axes.
 * The point is checked against the member's reference geometry, and empty or zero-multiplier loads
 * are rejected. An owned load object at the current modify index is then updated in place, or a
 * new one is created, and it is stamped with this component's instance guid.
 */
namespace Pangolin.Components.Load;
using Resources = Resources.Strings.Loads.NodeLoad;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Resources.Strings;
using Pangolin.Util;
using Rhino.Geometry;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Structural;
using System;
using System.Linq;

public class CSNodeLoadFromVectorComponent : CSObjectCreatorComponent<NodeLoad>
{
    /// <summary>
    /// Initializes a new instance of the CSNodeLoadFromVectorComponent class.
    /// </summary>
    public CSNodeLoadFromVectorComponent() :
      base(
        Resources.NodeLoadFromVectorComponent_Name,
        Resources.NodeLoadNick,
        Resources.NodeLoadFromVectorComponent_Desc,
    "Pangolin", "05 | Load")
    {
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.NodeLoadFromVectorComponent;

    public override Guid ComponentGuid
    {
        get { return new Guid("39af0a22-0cf2-4979-aaf2-b50c3edc287f"); }
    }

    /// <summary>
    /// The counter i tracks each input's index so that the Optional flag and AddEnumParam reach the
    /// right slot; the order here must match the iter sequence in SolveInstanceDerived.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        var i = 0;
        pManager.AddTextParameter("Name", "N", "Name of the created node load.", GH_ParamAccess.item, "");
        i++;
        pManager.AddParameter(new CSLoadCaseParam(), "LoadCase", "LC", "The Case which this load should belong to.", GH_ParamAccess.item);
        i++;
        pManager.AddParameter(new CSStructuralObjectParam(), "StructuralObject", "SO", "The structural object on which this load should act.", GH_ParamAccess.item);
        i++;
        pManager.AddParameter(new CSPointParam(), "ActionPoint", "P", "The action point of this load. Note: the action point must be on the structural object's reference geometry. (Hint: you can connect a CSPointSupport or other point like objects directly here.)", GH_ParamAccess.item);
        i++;
        pManager.AddBooleanParameter("Use LCS", "LCS", "If set to true, the load will be interpreted in the given structural object's own local coordinate system, and the passed in coordinate system parameter will be ignored.", GH_ParamAccess.item, false);
        i++;
        pManager.AddPlaneParameter("CoordinateSystem", "CS", "The coordinate system in which the load is interpreted. Note: if use local coordinate system is true, this will have no effect. If left empty and use LCS is false, defaults to World XY.", GH_ParamAccess.item);
        // Coordinate system is the only optional input, and it is the only one whose GetData
        // result is not checked when solving.
        pManager[i].Optional = true;
        i++;
        pManager.AddVectorParameter("ForceVector", "F", "The sum vector of forces acting at this point. Note: this will be disassembeld into it's component vectors according to the used coordinate system.", GH_ParamAccess.item, Vector3d.Zero);
        i++;
        pManager.AddVectorParameter("BendingMomentVector", "M", "The sum vector of the bending moments acting at this point. Note: this will be disassembeld into it's component vectors according to the used coordinate system.", GH_ParamAccess.item, Vector3d.Zero);
        i++;
        pManager.AddNumberParameter("Multiplier", "Mul", "Multiplication factor for the forces. Eg.: setting this to 2 is the same as doubling all the forces.", GH_ParamAccess.item, 1);
        i++;
        // AddEnumParam receives the running index i, so moving this line also shifts the indices
        // of both eccentricity inputs.
        AddEnumParam<DalraVan.Constants.eEccType>(pManager, i, "Eccentricity type", "E", "Type of the eccentricity, eg as measured from the beam's reference line, cross section middle point, top-left edge, etc.", GH_ParamAccess.item, DalraVan.Constants.eEccType.EccType_C);
        i++;
        pManager.AddNumberParameter("Eccentricity Y", "EY", "Eccentricity in Y direction.", GH_ParamAccess.item, 0);
        i++;
        pManager.AddNumberParameter("Eccentricity Z", "EZ", "Eccentricity in Z direction.", GH_ParamAccess.item, 0);
        i++;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new CSNodeLoadParam(), "CSNodeLoad", "NL", "The created NorroRex Node Load.", GH_ParamAccess.item);
    }

    /// <summary>
    /// Returns null whenever a required input is missing or a check fails, leaving no output for
    /// that iteration; the only exception is an unsupported structural object type, which throws.
    /// </summary>
    protected override GH_Goo<NodeLoad> SolveInstanceDerived(IGH_DataAccess DA)
    {
        string name = "";
        LoadCaseType loadCase = null;
        CSStructuralObjectType structuralObject = null;
        CSPointType actionPoint = null;
        bool useLCS = false;
        var coordinateSystem = Plane.Unset;
        Vector3d forceVector = Vector3d.Unset;
        Vector3d bendingMomentVector = Vector3d.Unset;
        double eccZ;
        double eccY;
        double multiplier = eccZ = eccY = default;
        DalraVan.Constants.eEccType eccType = DalraVan.Constants.eEccType.EccType_C;
        // Indices are consumed by post-increment in registration order, so adding or reordering an
        // input means changing both methods.
        int iter = 0;
        if (!DA.GetData(iter++, ref name)) { return null; }
        if (!DA.GetData(iter++, ref loadCase)) { return null; }
        if (!DA.GetData(iter++, ref structuralObject)) { return null; }
        if (!DA.GetData(iter++, ref actionPoint)) { return null; }
        if (!DA.GetData(iter++, ref useLCS)) { return null; }
        // A failed read is tolerated here, so an unconnected plane stays Plane.Unset, which later
        // selects the Global direction type and World XY axes.
        DA.GetData(iter++, ref coordinateSystem);
        if (!DA.GetData(iter++, ref forceVector)) { return null; }
        if (!DA.GetData(iter++, ref bendingMomentVector)) { return null; }
        if (!DA.GetData(iter++, ref multiplier)) { return null; }
        if (!GetEnumParam(iter++, out eccType, DA, "Eccentricity Type, E")) { return null; }
        if (!DA.GetData(iter++, ref eccY)) { return null; }
        if (!DA.GetData(iter++, ref eccZ)) { return null; }

        var cs = loadCase.Value;
        var memb = structuralObject.Value;
        var actPoint = actionPoint.Value;
        DalraVan.ModelObjects.Geometry.IEdge edge = null;
        // Local takes precedence over everything; an unconnected plane (still Plane.Unset) means
        // Global, and any supplied plane means UserCoordSys. This choice is stored on the load
        // alongside the resolved axes.
        var directionType = useLCS ? DalraVan.Constants.eDirectionType.Local : coordinateSystem == Plane.Unset ? DalraVan.Constants.eDirectionType.Global : DalraVan.Constants.eDirectionType.UserCoordSys;

        // For example, with no plane connected this converts World XY; with a plane connected its
        // axes are used, and its origin is replaced below.
        var lcs = Adapter.PlaneToPlane(coordinateSystem == Plane.Unset ? Plane.WorldXY : coordinateSystem);
        if (useLCS)
        {
            if (coordinateSystem != Plane.Unset)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The provided coordinate system is ignored because Use Local Coordinate System is set to true. The structural object's coordinate system will be used insetad.");
            }
            // In local mode, the member's own coordinate system at the action point overwrites lcs
            // entirely, and failure to compute it is an error.
            if (!memb.GetLocalCoordinateSystemAtPoint(out lcs, actPoint.Value))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not calculate the local coordinate system at the specified point. Iteration: {DA.Iteration}");
                return null;
            }
        }
        else
        {
            // Keeps the chosen plane's X and Y axes but moves the origin onto the action point;
            // the projections below use only the axes.
            lcs = new DalraVan.CsMath.Plane(actPoint.Value, lcs.X, lcs.Y);
        }

        if (memb is Beam beam)
        {
            // Beams must have a reference edge within 0.0001 of the point, and that edge is stored
            // on the load; plates leave edge null.
            edge = beam.GetReferenceEdgeAtPoint(actPoint.Value, 0.0001);
            if (edge == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                return null;
            }
        }
        else if (memb is Plate plate)
        {
            // The plate polygon is cast to a surface so the action point can be compared with its
            // closest point on that surface, using the same 0.0001 tolerance as beams.
            var plat = new CSPolygonType(plate.Polygon);
            GH_Surface brep = null;
            plat.CastTo(ref brep);
            var pt = Adapter.Point3dToPoint3d(actPoint.Value);
            if ((brep.Value.ClosestPoint(pt) - pt).Length > 0.0001)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided action point must be on the structural object's reference geometry!");
                return null;
            }
            // This is only a warning: the eccentricity values are still passed on to the load
            // unchanged.
            if (eccY != 0 || eccZ != 0 || eccType != DalraVan.Constants.eEccType.EccType_C)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "In case of plates, the eccentricities are not taken into account.");
            }
        }
        else
        {
            // Any member type other than Beam or Plate throws instead of reporting a runtime
            // message.
            throw new NotImplementedException("Structural object of this type is not implemented: " + memb.GetType());
        }

        double Mz = default, Mx = default, My = default;
        double fZ = default, fX = default, fY = default;
        DalraVan.CsMath.Vector3D bendMomVector;
        DalraVan.CsMath.Vector3D forVector;
        forVector = Adapter.Vector3dToVector3d(forceVector);
        bendMomVector = Adapter.Vector3dToVector3d(bendingMomentVector);
        // Each component is the dot product with an axis of lcs. For example, a force of (0,0,-10)
        // with World XY axes gives fX=0, fY=0, fZ=-10; if lcs.X pointed along world Z, fX would be
        // -10 instead.
        fX = forVector.DotProduct(lcs.X);
        fY = forVector.DotProduct(lcs.Y);
        fZ = forVector.DotProduct(lcs.Z);
        Mx = bendMomVector.DotProduct(lcs.X);
        My = bendMomVector.DotProduct(lcs.Y);
        Mz = bendMomVector.DotProduct(lcs.Z);

        // The comparison is exact, so the default zero vectors, or vectors perpendicular to all
        // three axes, trigger this error.
        if (fX == 0 && fY == 0 && fZ == 0 && Mx == 0 && My == 0 && Mz == 0)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"No load provided!");
            return null;
        }
        // Only exactly zero is rejected; negative multipliers pass and reverse the load.
        if (multiplier == 0)
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Multiplier is 0, zeroing out all the provided forces!");
            return null;
        }

        NodeLoad load = null;

        // Reuses a previously created object while owned objects remain, so repeated solves update
        // the same loads instead of creating new ones; an object with a different owner guid
        // aborts with an exception.
        if (modifyIndex < ownedCSObjects.Count)
        {
            if (((IOwnedObject)ownedCSObjects[modifyIndex]).OwnerGuid != InstanceGuid)
            {
                throw new Exception("Component instance-object owner object GUID mismatch!");
            }
            // The post-increment moves to the next owned object, so the next iteration of the same
            // solve updates the following load.
            load = (NodeLoad)ownedCSObjects[modifyIndex++];
            load.Name = name;
            load.LoadCase = cs;
            load.StructuralObject = memb;
            load.Point = actPoint;
            load.LocalCoordinateSystem.Value = lcs;
            load.DirectionType = directionType;
            load.Edge = edge;
            load.X = fX;
            load.Y = fY;
            load.Z = fZ;
            load.Mx = Mx;
            load.My = My;
            load.Mz = Mz;
            load.Multiplier = multiplier;
            load.EccType = eccType;
            load.EccY = eccY;
            load.EccZ = eccZ;
        }
        else
        {
            // The constructor takes no coordinate system, so lcs is assigned afterwards, just as
            // the update branch does.
            load = new NodeLoad(cs, memb, actPoint, edge, fX, fY, fZ, Mx, My, Mz, multiplier, eccType, eccY, eccZ, directionType, name);
            load.LocalCoordinateSystem.Value = lcs;
        }

        // Both branches stamp the owner so that later solves pass the guid check above.
        load.SetOwnerGuid(InstanceGuid, true);

        return new NodeLoadType(load);
    }

}
