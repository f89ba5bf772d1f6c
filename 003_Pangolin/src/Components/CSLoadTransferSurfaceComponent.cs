/*
 * Builds a load transfer surface from a name, a polygon, a beam-selection switch, an optional beam
 * list, a Z eccentricity and a uniform-distribution switch. SolveInstanceDerived reads the inputs
 * in the same order RegisterInputParams adds them, then checks that the switch and the beam list
 * agree. It turns the polygon into a Brep and tests each selected beam's curve against it. It then
 * maps the two switches to enum values and either updates an object already held in ownedCSObjects
 * or builds a new one. Every failed check adds a runtime message and returns null, so no output is
 * produced for that iteration.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Geometry;
using Pangolin.Parameters;
using Pangolin.DataTypes;
using DalraVan.ModelObjects.Structural;
using Pangolin.Components.General;
using Pangolin.Resources.Strings.Loads;

namespace Pangolin.Components
{

    /// <summary>
    /// Creates a new load transfer surface in NorroRex.
    /// </summary>
    public class CSLoadTransferSurfaceComponent : CSObjectCreatorComponent<LoadTransferSurface>
    {
        /// <summary>
        ///     Each implementation of GH_Component must provide a public
        ///     constructor without any arguments.
        ///     Category represents the Tab in which the component will appear,
        ///     Subcategory the panel. If you use non-existing tab or panel names,
        ///     new tabs/panels will automatically be created.
        /// </summary>
        public CSLoadTransferSurfaceComponent() : base(LTS.LoadTransferSurfaceComponent_Name,
                                                        LTS.LoadTransferSurfaceNick,
                                                        LTS.LoadTransferSurfaceComponent_Desc, "Pangolin",
                                                        "05 | Load")
        { }

        /// <summary>
        /// Puts the component in the secondary exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // index follows the position of the parameter just added, so pManager[index] at the
            // Optional line points at Beams (index 3); every Add must be followed by an increment
            // or the wrong input is made optional.
            int index = 0;
            pManager.AddTextParameter("Name", "N", "Name of the created object in NorroRex model.", GH_ParamAccess.item, "");
            index++;
            pManager.AddParameter(new CSPolygonParam(), "Polygon", "P", "The NorroRex Polygon which describes the load transfer surface.", GH_ParamAccess.item);
            index++;
            pManager.AddBooleanParameter("SelectedBeams", "SB", "If set to true, only the beams provided in the next parameter will be considered for load distribution. If set to false, the next parameter is not taken into account.", GH_ParamAccess.item, false);
            index++;
            // List access, because several beams may be given; the two string parts are joined
            // without a space.
            pManager.AddParameter(new CSBeamParam(), "Beams", "B", "If SelectedBeams is true, the load will only be distributed to the beams specified here." +
                                                           "If SelectedBeams is false, this is param is not taken into account, and NorroRex will distribute the load among all beams overlapping the surface.", GH_ParamAccess.list);
            pManager[index].Optional = true;
            index++;
            // The value is passed as read into LoadEccZ, with no unit conversion here.
            pManager.AddNumberParameter("EccZ [mm]", "EZ", "Load eccentricity in Z direction in mm-s.", GH_ParamAccess.item, 0);
            index++;
            pManager.AddBooleanParameter("UniformDistribution", "UD", "If set to true, the distribution will be a simple uniform one.", GH_ParamAccess.item, false);
            index++;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLoadTransferSurfaceParam(), LTS.LoadTransferSurfaceNick, "LTS", LTS.LoadTransferSurfaceDesc, GH_ParamAccess.item);
        }


        /// <summary>
        /// nextInput is post-incremented on every read, so the read order must match the
        /// registration order; a failed read of a required input returns null before any check
        /// runs.
        /// </summary>
        protected override GH_Goo<LoadTransferSurface>? SolveInstanceDerived(IGH_DataAccess DA)
        {
            string name = "";
            CSPolygonType? polyType = null;
            List<BeamType> beamTypeList = new List<BeamType>();
            bool selectedBeams = false, uniform = false;
            double eccZ = 0;

            int nextInput = 0;

            if (!DA.GetData(nextInput++, ref name)) { return null; }
            if (!DA.GetData(nextInput++, ref polyType)) { return null; }
            if (!DA.GetData(nextInput++, ref selectedBeams)) { return null; }
            // The return value is ignored because Beams is optional; no beams leaves beamTypeList
            // empty.
            DA.GetDataList(nextInput++, beamTypeList);
            if (!DA.GetData(nextInput++, ref eccZ)) { return null; }
            if (!DA.GetData(nextInput++, ref uniform)) { return null; }

            // Example: SelectedBeams true with zero beams is an error, while SelectedBeams false
            // with three beams only warns, and those beams are never added because the selection
            // loop is skipped.
            if (beamTypeList.Count == 0 && selectedBeams)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error, SelectedBeams mode is set to true, but no beams were provided. On iteration:{DA.Iteration}");
                return null;
            }

            if (beamTypeList.Count != 0 && !selectedBeams)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Warning: SelecetedBeams mode is set to false, the provided beams are ignored. On iteration:{DA.Iteration}");
            }

            // polyType is non-null here because the GetData call for it succeeded.
            Polygon poly = polyType!.Value;


            Grasshopper.Kernel.Types.GH_Surface? tempSurfGoo = null;
            // The polygon must cast to a GH_Surface so that its Brep is available for the beam
            // overlap tests.
            if (!polyType.CastTo(ref tempSurfGoo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not check provided polygon's geometry. On iteration:{DA.Iteration}");
                return null;
            }
            
            Rhino.Geometry.Brep brep = tempSurfGoo!.Value;

            List<Beam> satisfyingBeamList = new List<Beam>();

            if (selectedBeams)
            {
                // The first beam that is null, cannot cast to a curve, cannot be intersected or
                // does not overlap aborts the whole solution, not just that beam.
                foreach (BeamType beamType in beamTypeList)
                {
                    if (beamType?.Value is null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: a beam was null.");
                        return null;
                    }
                    Grasshopper.Kernel.Types.GH_Curve? bCurve = null;
                    if (beamType.CastTo(ref bCurve))
                    {
                        // Only the overlap curves c are checked and the points p are ignored, so a
                        // beam that meets the surface at a single point (c empty) is rejected as
                        // not overlapping.
                        if (Rhino.Geometry.Intersect.Intersection.CurveBrep(bCurve!.Value, brep, 0.0001, out var c, out var p))
                        {
                            if (c.Length < 1)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: provided beam does not overlap the surface. On iteration:{DA.Iteration}");
                                return null;
                            }
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not check if the polygon and beam overlaps or not. On iteration:{DA.Iteration}");
                            return null;
                        }
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Could not check the provided beam's geometry. On iteration:{DA.Iteration}");
                        return null;
                    }

                    satisfyingBeamList.Add(beamType.Value);
                }
            }

            // Selected beams mean BySelection; otherwise ByPlane, with an empty beam list.
            eBeamDefType beamDefType = selectedBeams ? eBeamDefType.BySelection : eBeamDefType.ByPlane;
            // UniformDistribution true maps to DisMethodUniform, false to DisMethodStructPoint.
            eDistMethod distMethod = uniform ? eDistMethod.DisMethodUniform : eDistMethod.DisMethodStructPoint;


            LoadTransferSurface loadTransferSurface;
            // Reused surfaces are updated in place and their beam list is cleared before
            // refilling, so beams from an earlier solution do not remain.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // modifyIndex is advanced so that the next solution in the same run reuses the
                // next held object.
                loadTransferSurface = (LoadTransferSurface)ownedCSObjects[modifyIndex++];
                loadTransferSurface.Name = name;
                loadTransferSurface.Polygon = poly;
                loadTransferSurface.BeamDefType = beamDefType;
                loadTransferSurface.DistributionMethod = distMethod;
                loadTransferSurface.LoadEccZ = eccZ;
                loadTransferSurface.Beams.Clear();
                satisfyingBeamList.ForEach(b => { loadTransferSurface.Beams.Add(b); });
            }
            else
            {
                loadTransferSurface = new LoadTransferSurface(poly, satisfyingBeamList, name, beamDefType, distMethod, eccZ);
            }

            // The owner is set on both the reused and the new object.
            loadTransferSurface.SetOwnerGuid(InstanceGuid);
            return new LoadTransferSurfaceType(loadTransferSurface);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LoadTransferSurfaceComponent;


        public override Guid ComponentGuid => ComponentGuidStatic;

        /// <summary>
        /// Static so the identifier can be read without an instance; ComponentGuid returns the same
        /// value.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid("9c821071-2228-4290-8a8a-ac6df7ee29ab");
    }
}
