/*
 * Builds or updates a structural beam from an edge, a section, end releases and analysis settings,
 * and returns it wrapped for Grasshopper. The input order set up in RegisterInputParamsDerived
 * must match the order of the GetData calls in SolveInstanceLayeredDerived, since both walk the
 * same running index. BeforeSolveInstanceDerived reads the angle input's degree setting into
 * useDegrees before each solve. A solve reuses the owned beam at modifyIndex when there is one and
 * creates a new beam otherwise. It then rebuilds the beam's haunches and tapering from the inputs.
 */
using NorroRex.ModelObjects.Sections;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Properties;
using Pangolin.Util;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalraVan.CsMath;
using static Pangolin.Resources.Strings.Struct.Beam;

namespace Pangolin.Components
{
    public class BeamComponent : BaseCSLayeredComponent<DalraVan.ModelObjects.Structural.Beam>
    {
        public BeamComponent() : base(Beam_ComponentName, Beam_Nick, Beam_ComponentDescription, "Pangolin", "04 | Structural")
        { }


        /// <summary>
        /// nextIndex starts after the inputs the base class registers, so every absolute index used
        /// with pManager[...] depends on it being advanced after each parameter exactly once.
        /// </summary>
        protected override void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex)
        {
            pManager.AddParameter(new CSEdgeParam(), "IEdge", "E",
                                         "NorroRex IEdge.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSSectionParam(), "Section", "S",
                                         "NorroRex Section.", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseStart", "RS",
                                         "NorroRex release at the beam start point. If left empty, initialized to continuous.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new CSReleaseParam(), "ReleaseEnd", "RE",
                                         "NorroRex release at the beam end point. If left empty, initialized to continuous.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddTextParameter("Name", "N",
                                         "Name of the created structural member. If left empty, once loaded into NorroRex, it will create autoincremented name for it based on the actual open NorroRex model.",
                                         GH_ParamAccess.item);
            // Name has no default value, so when it is left empty GetData fails and the solve
            // returns null.
            pManager[nextIndex].Optional = false;
            nextIndex++;
            pManager.AddVectorParameter("SectionDirection", "SD",
                                         "the Z vector of the section. In case of arc edge, the direction is calculated at the arc midpoint. If left at unset, the CSEdge's local Z axis is used.",
                                         GH_ParamAccess.item, Vector3d.Unset);
            nextIndex++;
            pManager.AddAngleParameter("SectionAngle", "SA", "Angle offset from the default Z axis, or from the provided SectionDirection", GH_ParamAccess.item, 0);
            // Stored so BeforeSolveInstanceDerived can find this parameter and read whether the
            // user switched it to degrees.
            AngleParamIndex = nextIndex;
            nextIndex++;
            pManager.AddNumberParameter("BowImperfectionY", "BY",
                                         "Bow imperfection L/Y. (in the section's coordinate system)",
                                         GH_ParamAccess.item, 0);
            nextIndex++;
            pManager.AddNumberParameter("BowImperfectionZ", "BZ",
                                         "Bow imperfection L/Z. (in the section's coordinate system)",
                                         GH_ParamAccess.item, 0);
            nextIndex++;
            pManager.AddIntegerParameter("FiniteElementCount", "FC",
                                         "Number of finite elements. 0 means auto determined, maximum is 32.",
                                         GH_ParamAccess.item, 0);
            nextIndex++;
            AddEnumParam(pManager, nextIndex, "FiniteElementType", "FT",
                                         "Finite element type of the beam. Right click for possible values.",
                                         GH_ParamAccess.item, eLineFiniteElementGUI.Beam_column_warping);
            nextIndex++;
            pManager.AddParameter(new StructuralGroupParam(), "StructuralGroup", "SG",
                                         "NorroRex StructuralGroup. By default does not belong to any.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new HaunchedMemberParam(), "Haunches", "H",
                                         "NorroRex Haunch. Multiple haunches can be added to the same beam.", GH_ParamAccess.list);
            pManager[nextIndex].Optional = true;
            nextIndex++;
            pManager.AddParameter(new TaperedMemberParam(), "Tapering", "T",
                                         "NorroRex tapering.", GH_ParamAccess.item);
            pManager[nextIndex].Optional = true;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            CSBeamParam param = new();
            pManager.AddParameter(param, "Beam", "B", "NorroRex Beam", GH_ParamAccess.item);
        }


        protected override void BeforeSolveInstanceDerived()
        {
            // The cast assumes the input at AngleParamIndex is the number parameter added by
            // AddAngleParameter.
            useDegrees = (Params.Input[AngleParamIndex] as Param_Number).UseDegrees;
        }


        /// <summary>
        /// nextInput is the first index after the base class's inputs; each read below advances it
        /// by one, in registration order.
        /// </summary>
        protected override Grasshopper.Kernel.Types.GH_Goo<DalraVan.ModelObjects.Structural.Beam> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput)
        {
            CSEdgeType edge = null;
            DalraVan.ModelObjects.Sections.Section section = null;
            Release startRelease = null;
            Release endRelease = null;
            string name = "";
            Vector3d sectionDirection = Vector3d.Unset;
            double sectionAngle = 0;
            double thirdPointLoadSideY, thirdPointLoadSideZ;
            // Both bow imperfections start at 0 because sectionAngle is still 0 here.
            thirdPointLoadSideY = thirdPointLoadSideZ = sectionAngle;
            int finiteElementCount = 0;
            StructuralGroup structuralGroup = null;
            List<HaunchedMemberType> haunchedMemberTypes = new();
            TaperedMember taperedMember = null;

            // Used for either end whose release input is empty, so a missing release means a
            // continuous joint rather than a failed solve.
            Release @continuous = new Release { InstanceGuid = new Guid("ec26db18-9df2-4509-9c85-1e20c933d981"), Name = "Continuous" };

            if (!DA.GetData(nextInput++, ref edge)) { return null; }
            if (!DA.GetData(nextInput++, ref section)) { return null; }
            if (!DA.GetData(nextInput++, ref startRelease)) { startRelease = @continuous; }
            if (!DA.GetData(nextInput++, ref endRelease)) { endRelease = @continuous; }
            if (!DA.GetData(nextInput++, ref name)) { return null; }
            if (!DA.GetData(nextInput++, ref sectionDirection)) { return null; }
            if (!DA.GetData(nextInput++, ref sectionAngle)) { return null; }
            if (!DA.GetData(nextInput++, ref thirdPointLoadSideY)) { return null; }
            if (!DA.GetData(nextInput++, ref thirdPointLoadSideZ)) { return null; }
            if (!DA.GetData(nextInput++, ref finiteElementCount)) { return null; }
            if (!GetEnumParam(nextInput++, out eLineFiniteElementGUI finiteElementType, DA,
                $"Finite element type")
            ) { return null; }
            DA.GetData(nextInput++, ref structuralGroup);
            DA.GetDataList(nextInput++, haunchedMemberTypes);
            DA.GetData(nextInput++, ref taperedMember);

            // Deferred query that drops empty wrappers and wrappers holding null, so only real
            // haunches are counted and copied; each ToList call runs it again.
            var haunchedMembers = from t in haunchedMemberTypes
                                  select t?.Value into h
                                  where h != null
                                  select h;

            IEdge csEdge = edge.Value;

            if (useDegrees)
            {
                // The angle is kept in radians from here on, so the sum with the direction angle
                // below is in one unit.
                sectionAngle = RhinoMath.ToRadians(sectionAngle);
            }

            // Accepts 0 to 32 inclusive, with 0 meaning an automatic count; for example 33 or -1
            // stop the solve with an error.
            if (finiteElementCount < 0 || finiteElementCount > 32)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Invalid finite element count. Supported values are between 0 (automatic) and 32 (maximum)");
                return null;
            }

            if (taperedMember != null && haunchedMembers.ToList().Count > 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Tapered members can not have haunches on them.");
                return null;
            }

            double angle = 0;
            // The direction is projected onto the plane perpendicular to the edge's local X by
            // removing its component along X, and the angle from local Z to that projection is
            // measured about X. If the direction equals local Z the angle is 0; if it equals local
            // Y it is a quarter turn, with a sign set by GetAbsoluteAngleRad.
            if (sectionDirection != Vector3d.Unset)
            {
                Vector3D sectionDirectionVector = Adapter.Vector3dToVector3d(sectionDirection);
                Vector3D csEdgeLocalX = csEdge.LocalCoordinateSystem.Value.X;
                Vector3D csEdgeLocalZ = csEdge.LocalCoordinateSystem.Value.Z;
                Vector3D sectionDirectionProjected = sectionDirectionVector -
                    sectionDirectionVector.DotProduct(csEdgeLocalX.UnitVector) * csEdgeLocalX.UnitVector;
                angle = csEdgeLocalZ.GetAbsoluteAngleRad(sectionDirectionProjected, csEdgeLocalX);
                angle = MathUtil.NormaliseAngleRad(angle);
            }

            // SectionAngle is added on top, so with no direction and 30 degrees entered, angle is
            // 30 degrees in radians (about 0.524).
            angle += sectionAngle;

            // Beam_column_warping maps to FE_Type_7dofElem, which is also the default if the value matches
            // no case.
            eFE_Type_7dofElem type = eFE_Type_7dofElem.FE_Type_7dofElem;
            switch (finiteElementType)
            {
                case eLineFiniteElementGUI.Beam_column_warping:
                    type = eFE_Type_7dofElem.FE_Type_7dofElem;
                    break;
                case eLineFiniteElementGUI.Beam_column:
                    type = eFE_Type_7dofElem.FE_Type_6dofElem;
                    break;
                case eLineFiniteElementGUI.Tension_bar:
                    type = eFE_Type_7dofElem.FE_Type_TensionBar;
                    break;
            }

            DalraVan.ModelObjects.Structural.Beam beam;
            // When modifyIndex still points inside ownedCSObjects, that existing beam is updated
            // in place instead of creating a new one.
            bool create = modifyIndex >= ownedCSObjects.Count;
            if (!create)
            {
                // A reused object must carry this component's InstanceGuid; anything else means
                // the owned list is out of step, and the solve is aborted with an exception.
                bool ownerSucceeded = ownedCSObjects[modifyIndex].OwnerGuid == InstanceGuid;
                if (!ownerSucceeded)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }

                // Advances modifyIndex so the following call looks at the next owned object.
                beam = (DalraVan.ModelObjects.Structural.Beam)ownedCSObjects[modifyIndex++];


                beam.Edge = csEdge;
                beam.Section = section;
                beam.ReleaseStart = startRelease;
                beam.ReleaseEnd = endRelease;
                beam.Name = name;
                beam.Direction_Rad = angle;
                beam.FiniteElementCount = finiteElementCount;
                beam.BowImperfectionY = thirdPointLoadSideY;
                beam.BowImperfectionZ = thirdPointLoadSideZ;
                beam.FiniteElementType = type;
            }
            else
            {
                beam = new(
                    csEdge,
                    section,
                    startRelease,
                    endRelease,
                    name,
                    angle,
                    finiteElementCount,
                    thirdPointLoadSideY,
                    thirdPointLoadSideZ,
                    type);

                // Marks the new beam as owned by this component instance.
                beam.SetOwnerGuid(InstanceGuid, false);
            }

            // Haunches left from the previous solve are detached first so they do not pile up on a
            // reused beam; this happens before the section check, so if that check fails the beam
            // is left without haunches.
            var toDeleteHaunch = beam.GetBackRefHoldersWhere<HaunchedMember>(DalraVan.ModelObjects.General.eReferenceType.eOwnedBy);
            foreach (var haunch in toDeleteHaunch)
            {
                haunch.Beam = null;
            }

            if (haunchedMembers.ToList().Count > 0)
            {
                var sectionMacro = section.GetBackRefHoldersWhere<SectionMacro>(DalraVan.ModelObjects.General.eReferenceType.eOwnedBy);
                if (sectionMacro.Count != 1 
                    || (sectionMacro.First() is not RolledIorH
                        && sectionMacro.First() is not WeldedIorH))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Haunches can only be placed on I or H like sections!");
                    return null;
                }

                foreach (var haunch in haunchedMembers)
                {
                    // Each input haunch is copied and the copy is attached, so the haunch object
                    // coming in is not tied to this beam.
                    var t = haunch.GetCopy();
                    t.Beam = beam;
                    t.SetOwnerGuid(InstanceGuid, false);
                }
            }

            // Tapering is cleared on every solve, so an empty Tapering input removes tapering from
            // a reused beam.
            beam.ChangeTapering(null);
            if (taperedMember != null)
            {
                if (TaperedMember.CanBeTapered(beam))
                {
                    // A copy of the input tapering is applied, leaving the input object itself
                    // unchanged.
                    TaperedMember easy = new (taperedMember);
                    beam.ChangeTapering(easy);
                    // The modified section is checked at both ends of the beam, once with the
                    // default argument and once with 1; if either fails the tapering is removed
                    // again and the solve returns null.
                    if (!GeometryCache.TryGetModifiedSectionCached(easy, out _) || !GeometryCache.TryGetModifiedSectionCached(easy, out _, 1))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: provided tapering results in incorrect sections at the beam's extremes! (hint: propably one of the ends is too small)");
                        beam.ChangeTapering(null);
                        return null;
                    }
                    // Ownership is only set once the tapering has passed both end checks.
                    easy.SetOwnerGuid(InstanceGuid, false);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Only RHS, welded I or H, welded box, and CHS sections can be tapered.");
                    return null;
                }
            }

            // Assigned last and may be null, meaning the beam belongs to no structural group.
            beam.StructuralGroup = structuralGroup;
            return new BeamType(beam);
        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.BeamOnEdgeComponent;

        public override Guid ComponentGuid => new("7C52D5DC-0334-4C5F-AD0B-039FEE234406");

        /// <summary>
        /// Set in BeforeSolveInstanceDerived and read in the solve to decide whether SectionAngle
        /// needs converting to radians.
        /// </summary>
        private bool useDegrees;
        private int AngleParamIndex;

    }
}
