/*
 * Turns objects from the wrapped NorroRex layer (mDB…, mcs…, mcDPS… and stiffener wrappers) into
 * this model's section objects, and builds sections from section macros. Most conversions fill a
 * DeserializationProxy, give it a fresh InstanceGuid and call Deserialize with a
 * SpecificErrorHandler. BuildSectionByMacro has the wrapper create the whole section and then
 * converts its parts in a fixed order. Plate segments come first and are keyed by wrapper integer
 * ID, so rolled connections, design parameters, stiffeners and design stiffeners can look them up.
 * BuildSectionWithRotatedCopyByMacro runs that build twice, and TryGetModifiedSection builds a
 * height-interpolated copy of a tapered member's section.
 */
using NorroRex.ManagedWrappers;
using NorroRex.ModelObjects.Sections;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Errors;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Util.Other;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalraVan.ModelObjects.Sections.SectionBuilders
{
    public static class SectionBuilder
    {
        #region Properties

        #endregion

        #region Methods 
        #region mDBSection
        /// <summary>
        /// Builds a new Section from a wrapped DB section with a fresh GUID. SecType is mapped by
        /// enum name, so Enum.Parse throws ArgumentException when the wrapped type's name has no
        /// SectionType member.
        /// </summary>
        internal static Section CreateFromManagedWrapper(mDBSection mDBSection, ISteel material) 
        {
            Section.DeserializationProxy deserializationProxy = new Section.DeserializationProxy 
            { 
                InstanceGuid = Guid.NewGuid(),
                Name = mDBSection.Name,
                SecType = (SectionType)Enum.Parse(typeof(SectionType), mDBSection.Type.ToString()),
                SubType = mDBSection.SubType,
                Origin = mDBSection.Origin,
                Parameters = mDBSection.Parameters,
                Material = material
            };
            // Each proxy conversion here uses an ObjDesc with an ObjectType and an empty dynamic
            // attribute list, plus a fresh BasicErrorHandler. Deserialize then returns the model
            // object.
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECTION, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Refills an existing Section instead of creating one, so callers that hold target keep
        /// the same object. Unlike CreateFromManagedWrapper, no InstanceGuid is set on the proxy.
        /// </summary>
        internal static void ResetAndReloadFrom(this Section target, mDBSection mDBSection, IMaterial material) 
        {
            Section.DeserializationProxy dp = new Section.DeserializationProxy();

            dp.Name = mDBSection.Name;
            dp.SecType = (SectionType)Enum.Parse(typeof(SectionType), mDBSection.Type.ToString());
            dp.SubType = mDBSection.SubType;
            dp.Origin = mDBSection.Origin;
            dp.Parameters = mDBSection.Parameters;
            dp.Material = material;

            // This resolves to Section's own ResetAndReloadFrom overload that takes a proxy. The
            // first argument's type differs, so it is not a recursive call.
            target.ResetAndReloadFrom(dp, material);
        }
        #endregion
        #region CS versions of elrofennet and NorroRexNet wrappers
        /// <summary>
        /// The point and vector conversions copy X, Y and Z as they are, with no unit or axis
        /// remapping.
        /// </summary>
        public static Point3D ConvertToPoint(this csVector csVector)
        {
            return new Point3D(csVector.X, csVector.Y, csVector.Z);
        }

        public static Vector3D ConvertToVector(this csVector csVector)
        {
            return new Vector3D(csVector.X, csVector.Y, csVector.Z);
        }

        /// <summary>
        /// Builds a Plane from the matrix origin O and its X and Y axes. Z is used only as a check:
        /// X × Y must equal it within 0.0001. Example: X=(1,0,0) and Y=(0,1,0) give (0,0,1), so a
        /// stored Z of (0,0,-1) throws ArithmeticException.
        /// </summary>
        public static Plane Convert(this csMatrix csMatrix)
        {
            Vector3D x = csMatrix.X.ConvertToVector();
            Vector3D y = csMatrix.Y.ConvertToVector();
            Vector3D z = csMatrix.Z.ConvertToVector();

            Vector3D actualZ = x.CrossProduct(y);
            if (!actualZ.EqualsWithTolerance(z, 0.0001))
                throw new ArithmeticException("De-wrapped plane vectors do not create a right handed coordinate system.");

            // X and Y are converted again here, which gives the same values as x and y.
            return new Plane(csMatrix.O.ConvertToPoint(), csMatrix.X.ConvertToVector(), csMatrix.Y.ConvertToVector());
        }

        /// <summary>
        /// For a full circle the end node is the same Node object as the start node, so the closed
        /// arc shares one node. The centre comes from GetC, the local coordinate system from the
        /// edge matrix, and the owner GUID is left empty.
        /// </summary>
        internal static Arc Convert(this mcsArc mcsArc)
        {
            Node start = new Node(((mcsEdge)mcsArc).GetA.ConvertToPoint());
            Node end;
            if (mcsArc.IsCircle)
                end = start;
            else
                end = new Node(((mcsEdge)mcsArc).GetB.ConvertToPoint());

            Arc.CSArcProxy csArcProxy = new Arc.CSArcProxy 
            { 
                LocalCoordsys = new CoordinateSystem(((mcsEdge)mcsArc).GetMatrix.Convert()),
                Start = start,
                End = end,
                Origo = new Node(mcsArc.GetC.ConvertToPoint()),
                InstanceGuid = Guid.NewGuid(),
                OwnerGuid = Guid.Empty,
                Clockwise = mcsArc.Clockwise
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(csArcProxy, new ObjDesc(ObjectType.CIRCLEARC, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return csArcProxy.Deserialize(eh);

        }

        /// <summary>
        /// Lines take only their two end points. Unlike arcs, they get no GUIDs or error handler.
        /// </summary>
        internal static Line Convert(this mcsLine mcsLine)
        {
            return new Line(((mcsEdge)mcsLine).GetA.ConvertToPoint(), ((mcsEdge)mcsLine).GetB.ConvertToPoint());
        }

        /// <summary>
        /// Dispatches on runtime type. Any edge that is neither mcsLine nor mcsArc yields null, and
        /// callers store that null as it is in polygon edge lists or plate segment edges.
        /// </summary>
        internal static IEdge GetCSModelObjectEdge(mcsEdge mcsEdge)
        {
            IEdge edge = null;

            if (mcsEdge is mcsLine)
                edge = (mcsEdge as mcsLine).Convert();
            if (mcsEdge is mcsArc)
                edge = (mcsEdge as mcsArc).Convert();

            return edge;
        }

        /// <summary>
        /// Converts one plate segment. Enum values, including each buckling type in the list, are
        /// mapped by member name through ConvertEnumByName. Edge can be null when the wrapped edge
        /// type is not recognised.
        /// </summary>
        internal static SecDraft_PlateSegment Convert(this mcDPSPlateSegment mcDPSPlateSegment)
        {
            IEdge edge = GetCSModelObjectEdge(mcDPSPlateSegment.pEdge);
            SecDraft_PlateSegment.DeserializationProxy deserializationProxy = new SecDraft_PlateSegment.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                Edge = edge,
                Thickness = mcDPSPlateSegment.Thickness,
                Eccentricity = mcDPSPlateSegment.Eccentricity.ConvertEnumByName<PlateEccentricity>(),
                BucklingTypes = mcDPSPlateSegment.BucklingTypes.Select(e => e.ConvertEnumByName<PlateBucklingType>()).ToList()
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_PLATE_SEGMENT, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Links the section draft to the Section and to the plate segments already converted.
        /// ToList copies the enumeration, so the proxy gets its own list. Drawing origin
        /// coordinates are copied unchanged.
        /// </summary>
        internal static SecDraft_Section Convert(this mDBSecDraft_Section mDBSecDraft_Section, Section cSSection, IEnumerable<SecDraft_PlateSegment> csSecDraftPlateSegments)
        {
            SecDraft_Section.DeserializationProxy deserializationProxy = new SecDraft_Section.DeserializationProxy 
            {
                InstanceGuid = Guid.NewGuid(),
                Section = cSSection,
                Type = mDBSecDraft_Section.Type.ConvertEnumByName<SecDraft_SectionType>(),
                PlateSegments = csSecDraftPlateSegments.ToList(),
                DrawingOrigo_X = mDBSecDraft_Section.DrawingOrigo_X,
                DrawingOrigo_Y = mDBSecDraft_Section.DrawingOrigo_Y
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_SECTION, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Web and flanges are looked up in the dictionary by wrapper ID, and any missing ID throws
        /// KeyNotFoundException. Every plate segment must therefore be converted before this is
        /// called.
        /// </summary>
        internal static RolledConnection Convert(this mRolledNeck mRolledNeck, IDictionary<int, SecDraft_PlateSegment> csSecDraftPlateSegments_ByID)
        {
            RolledConnection.DeserializationProxy deserializationProxy = new RolledConnection.DeserializationProxy 
            { 
                InstanceGuid = Guid.NewGuid(),
                Radius = mRolledNeck.Radius,
                Web = csSecDraftPlateSegments_ByID[mRolledNeck.GetWebID()],
                Flanges = mRolledNeck.GetFlangeIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList()
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_ROLLED_CONNECTION, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Converts steel design parameters. The four lists whose proxy names end in IDs are filled
        /// with plate segment objects resolved by ID through the dictionary. As with rolled
        /// connections, an unknown ID throws KeyNotFoundException.
        /// </summary>
        internal static SectionDesignParam_Steel Convert(this mDBSectionDesignParam_Steel mSectionDesignParam_Steel, Section cSSection, IDictionary<int, SecDraft_PlateSegment> csSecDraftPlateSegments_ByID)
        {
            SectionDesignParam_Steel.DeserializationProxy deserializationProxy = new SectionDesignParam_Steel.DeserializationProxy 
            { 
                InstanceGuid = Guid.NewGuid(),
                Section = cSSection,
                DesignCode_Strength = mSectionDesignParam_Steel.DesignCode_Strength.ConvertEnumByName<DesignCode>(),
                DesignCode_GlobalBuckling = mSectionDesignParam_Steel.DesignCode_GlobalBuckling.ConvertEnumByName<DesignCode>(),
                DesignCode_LocalBuckling = mSectionDesignParam_Steel.DesignCode_LocalBuckling.ConvertEnumByName<DesignCode>(),
                BucklingCurveX = mSectionDesignParam_Steel.BucklingCurveX.ConvertEnumByName<BucklingCurve>(),
                BucklingCurveY = mSectionDesignParam_Steel.BucklingCurveY.ConvertEnumByName<BucklingCurve>(),
                BucklingCurveZ = mSectionDesignParam_Steel.BucklingCurveZ.ConvertEnumByName<BucklingCurve>(),
                BucklingCurveLTB = mSectionDesignParam_Steel.BucklingCurveLTB.ConvertEnumByName<BucklingCurve>(),
                BucklingCurveLTB_Purlin = mSectionDesignParam_Steel.BucklingCurveLTB_Purlin.ConvertEnumByName<BucklingCurve>(),
                LTB_CalcMode = mSectionDesignParam_Steel.LTB_CalcMode.ConvertEnumByName<eLTB_CalcMode>(),
                SectionType = mSectionDesignParam_Steel.SectionType.ConvertEnumByName<SectionGeometryClosedness>(),
                SectionShape = mSectionDesignParam_Steel.SectionShape.ConvertEnumByName<eSectionShape>(),
                ShapingMethod = mSectionDesignParam_Steel.ShapingMethod.ConvertEnumByName<eShapingMethod>(),
                ShearY_PlateSegmentIDs = mSectionDesignParam_Steel.GetShearY_PlateSegmentIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList(),
                ShearZ_PlateSegmentIDs = mSectionDesignParam_Steel.GetShearZ_PlateSegmentIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList(),
                TopFlangePlateIDs = mSectionDesignParam_Steel.GetTopFlangePlateIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList(),
                BottomFlangePlateIDs = mSectionDesignParam_Steel.GetBottomFlangePlateIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList(),
                Hd = mSectionDesignParam_Steel.Hd,
                ThicknessToleranceValue = mSectionDesignParam_Steel.ThicknessToleranceValue,
                ThicknessToleranceType = mSectionDesignParam_Steel.ThicknessToleranceType.ConvertEnumByName<eThicknessToleranceType>(),
                NumberOf90DegreeFoldings = mSectionDesignParam_Steel.NumberOf90DegreeFoldings,
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECTIONDESIGNPARAM_STEEL, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// The wrapper's plural members Radiuses, Lengths and Angles feed Radius, Length and
        /// AngleDeg.
        /// </summary>
        internal static SecDraft_EdgeStiffener Convert(this mEdgeStiffener mEdgeStiffener, SecDraft_PlateSegment plateSegment)
        {
            SecDraft_EdgeStiffener.DeserializationProxy deserializationProxy = new SecDraft_EdgeStiffener.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                PlateSegment = plateSegment,
                Name = mEdgeStiffener.Name,
                BucklingType = mEdgeStiffener.BucklingType.ConvertEnumByName<PlateBucklingType>(),
                Type = mEdgeStiffener.Type.ConvertEnumByName<EdgeStiffnerType>(),
                Radius = mEdgeStiffener.Radiuses,
                Length = mEdgeStiffener.Lengths,
                AngleDeg = mEdgeStiffener.Angles,
            };
            // FromA chooses the end of the segment edge that carries the stiffener: the start node
            // when true, the end node otherwise. This is set after the initializer because it
            // reads plateSegment.Edge, which must be non-null.
            deserializationProxy.Node = mEdgeStiffener.FromA ? plateSegment.Edge.StartNode : plateSegment.Edge.EndNode;
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_ROLLED_CONNECTION, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Places the stiffener at Distance from the end named by DistanceFrom, on PlateSide. The
        /// wrapper's Length goes to Length1 and AlphaDeg to Alpha.
        /// </summary>
        internal static SecDraft_IntermediateStiffener Convert(this mIntermediateStiffener mStiff, SecDraft_PlateSegment plateSegment)
        {
            SecDraft_IntermediateStiffener.DeserializationProxy deserializationProxy = new SecDraft_IntermediateStiffener.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                PlateSegment = plateSegment,
                Name = mStiff.Name,
                BucklingType = mStiff.BucklingType.ConvertEnumByName<PlateBucklingType>(),
                Type = mStiff.Type.ConvertEnumByName<IntermediateStiffnerType>(),
                DistanceFrom = mStiff.DistanceFrom.ConvertEnumByName<eEnd>(),
                Distance = mStiff.Distance,
                PlateSide = mStiff.PlateSideEnum.ConvertEnumByName<PlateSide>(),
                Diameter = mStiff.Diameter,
                Length1 = mStiff.Length,
                Height = mStiff.Height,
                Alpha = mStiff.AlphaDeg,
                Radius = mStiff.Radius
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_ROLLED_CONNECTION, new List<DynamicAttrDesc>()), new BasicErrorHandler());

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Works from values already converted, not from a wrapper object. The two plate lists are
        /// assigned only when non-null, so a null argument leaves the proxy's own value in place.
        /// </summary>
        internal static SecDraft_DesignStiffener CreateDesignStiffener(List<IDesignPlateSegment> plateSegments1, List<IDesignPlateSegment> plateSegments2, SecDraft_Section secDraft, SecDraft_PlateSegment supportedPlate, SecDraft_PlateSegment webPlate, float hw, TredMethod tredMethod, double sigmaCr_N, double sigmaCr_M, double k_N, double k_M, DesignStiffenerType type)
        {
            SecDraft_DesignStiffener.DeserializationProxy deserializationProxy = new SecDraft_DesignStiffener.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                SecDraft = secDraft,
                SupportedPlate = supportedPlate,
                WebPlate = webPlate,
                Hw = hw,
                TredMethod = tredMethod,
                SigmaCr_N = sigmaCr_N,
                SigmaCr_M = sigmaCr_M,
                K_N = k_N,
                K_M = k_M,
                Type = type
            };
            SpecificErrorHandler eh = new SpecificErrorHandler(deserializationProxy, new ObjDesc(ObjectType.SECDRAFT_DESIGN_STIFFENER, new List<DynamicAttrDesc>()), new BasicErrorHandler());
            if (plateSegments1 != null)
                deserializationProxy.PlateSegments1 = plateSegments1;
            if(plateSegments2 != null)
                deserializationProxy.PlateSegments2 = plateSegments2;

            return deserializationProxy.Deserialize(eh);
        }

        /// <summary>
        /// Converts a wrapped polygon. Edges go through GetCSModelObjectEdge and each hole goes
        /// through a recursive call with asHole true. This method is not an extension, so it is
        /// called as Convert(poly). Example: a rectangle with one round hole gives four line edges
        /// and one hole polygon built from arc edges.
        /// </summary>
        internal static Polygon Convert(mcsPoly mcsPoly, bool asHole = false)
        {
            IList<mcsEdge> mcsEdges = mcsPoly.GetEdges();
            List<IEdge> csEdges = new List<IEdge>();
            foreach (var e in mcsEdges)
            {
                csEdges.Add(GetCSModelObjectEdge(e));
            }

            IList<mcsPoly> mcsHoles = mcsPoly.GetHoles();
            List<Polygon> csHoles = new List<Polygon>();
            foreach (var hole in mcsHoles)
            {
                csHoles.Add(Convert(hole, true));
            }

            // A hole's own holes are converted before this check, and any such hole makes the call
            // throw. A valid hole becomes a POLYGON_type.hole polygon, while the outer polygon
            // gets the hole list and Guid.Empty.
            if (asHole)
            {
                if (csHoles.Count > 0)
                    throw new Exception("Polygon holes are not allowed to have further holes in them.");
                else
                    return new Polygon(csEdges, POLYGON_type.hole);
            }
            else
            {
                return new Polygon(csEdges, csHoles, Guid.Empty);
            }
        }

        /// <summary>
        /// Returns null, with problems set to null, when the macro code does not allow a rotated
        /// copy. Otherwise it returns a group of the plain section and a rotated section named with
        /// " - Rotated", and problems joins both builds' messages.
        /// </summary>
        public static SectionGroupColdFormed BuildSectionWithRotatedCopyByMacro(SectionMacro sectionMacro, ISteel material, string name, eShapingMethod shapingMethod, out string problems, Section toBeModified = null, SectionType sectionType = SectionType.Steel_StandardMacro, eThicknessToleranceType thTolerance = eThicknessToleranceType.ThicknessTolerance_Normal, string origin = "API")
        {
            if (sectionMacro != null && !SectionGroupColdFormed.CanHaveRotatedCopy(sectionMacro.SectionMacroCode))
            {
                problems = null;
                return null;
            }
            //Local function
            Section BuildSection(bool isRotated, string sectionname, SectionMacro secMacro, out string SectionProblems) => BuildSectionByMacro(secMacro, material, sectionname, shapingMethod, out SectionProblems, isRotated ? null : toBeModified, sectionType, thTolerance, origin, isRotated);

            Section mySection;
            Section rotatedCopy;
            string problemsNonrotated;
            // The plain build runs on the caller's macro. After return, that macro's Section and
            // stiffener slots therefore refer to the plain section's objects.
            mySection = BuildSection(false, name, sectionMacro, out problemsNonrotated);
            string problemsRotated;
            // The rotated build works on a deep copy, because BuildSectionByMacro overwrites the
            // macro's Section and stiffener slots. Only the plain build resets toBeModified; the
            // rotated build always creates a new section.
            rotatedCopy = BuildSection(true, name + " - Rotated", sectionMacro.DeepValueCopy(), out problemsRotated);
            // Either build can return null after a geometry failure, and the group is still built
            // from whatever came back.
            problems = problemsNonrotated + problemsRotated;
            return new SectionGroupColdFormed(mySection, rotatedCopy);
        }


        /// <summary>
        /// Asks the wrapper to generate the section from the macro, then converts its parts into
        /// model objects and writes them back into sectionMacro. sectionMacro must be non-null
        /// because its Stiffeners are read straight away. Returns null with a message in problems
        /// when the geometry fails or no polygon comes back.
        /// </summary>
        public static Section BuildSectionByMacro(SectionMacro sectionMacro, ISteel material, string name, eShapingMethod shapingMethod, out string problems, Section toBeModified = null, SectionType sectionType = SectionType.Steel_StandardMacro, eThicknessToleranceType thTolerance = eThicknessToleranceType.ThicknessTolerance_Normal, string origin = "API", bool createRotatedCopy = false)
        {
            problems = "";
            // Turns each macro stiffener slot into a wrapper stiffener. Null slots stay null so
            // slot positions survive the wrapper call, and any other stiffener type throws
            // NotImplementedException.
            List<ImStiffener> stiffs = new List<ImStiffener>();
            foreach (var secDraftStiff in sectionMacro.Stiffeners)
            {
                if (secDraftStiff is SecDraft_EdgeStiffener)
                {
                    SecDraft_EdgeStiffener secDraftEdgeStiff = secDraftStiff as SecDraft_EdgeStiffener;
                    stiffs.Add(mEdgeStiffener.Create(secDraftEdgeStiff.Name, secDraftEdgeStiff.Type.ConvertEnumByName<NorroRex.WrappedConstants.EdgeStiffnerType>(), secDraftEdgeStiff.BucklingType.ConvertEnumByName<NorroRex.WrappedConstants.PlateBucklingType>(), secDraftEdgeStiff.Radius, secDraftEdgeStiff.Length, secDraftEdgeStiff.AngleDeg));
                }
                else if (secDraftStiff is SecDraft_IntermediateStiffener)
                {
                    SecDraft_IntermediateStiffener secDraftInterStiff = secDraftStiff as SecDraft_IntermediateStiffener;
                    stiffs.Add(mIntermediateStiffener.Create(secDraftInterStiff.Name, secDraftInterStiff.Type.ConvertEnumByName<NorroRex.WrappedConstants.IntermediateStiffnerType>(), secDraftInterStiff.DistanceFrom.ConvertEnumByName<NorroRex.WrappedConstants.eEnd>(), secDraftInterStiff.Distance, secDraftInterStiff.PlateSide.ConvertEnumByName<NorroRex.WrappedConstants.PlateSide>(), secDraftInterStiff.Diameter, secDraftInterStiff.Length1, secDraftInterStiff.Height, secDraftInterStiff.Alpha, secDraftInterStiff.Radius));
                }
                else if (secDraftStiff == null)
                {
                    stiffs.Add(null);
                }
                else
                {
                    throw new NotImplementedException($"this stiffener type is not implemented for managed section creation by macro: {secDraftStiff.GetType()}");
                }
            }

            // The wrapper receives the macro code cast to int, the macro data, all enums mapped by
            // name, and the yield strength Fy narrowed to float. problems is passed by ref so the
            // wrapper can add messages to it.
            mcDPSSection mcDPSSection = mcDPSSectionCreator.Create((int)sectionMacro.SectionMacroCode, sectionMacro.Data, name, shapingMethod.ConvertEnumByName<NorroRex.WrappedConstants.eShapingMethod>(), origin, sectionType.ConvertEnumByName<NorroRex.WrappedConstants.SectionType>(), thTolerance.ConvertEnumByName<NorroRex.WrappedConstants.eThicknessToleranceType>(), createRotatedCopy, (float)material.Fy, ref problems, stiffs);

            // This replaces rather than appends to problems. It runs before any Section is created
            // and before toBeModified is touched.
            if (mcDPSSection == null || !mcDPSSection.IsGeometryCheckSuccesful())
            {
                problems = "General geometric error, usually self intersection.";
                return null;
            }

            mDBSection mDBSection = mcDPSSection.GetDBSection();

            Section cSSection;
            // Either creates a new Section or refills toBeModified in place. The macro is then
            // pointed at whichever one results.
            if(toBeModified == null)
                cSSection = CreateFromManagedWrapper(mDBSection, material);
            else
            {
                cSSection = toBeModified;
                cSSection.ResetAndReloadFrom(mDBSection, material);
            }
            sectionMacro.Section = cSSection;

            IList<mcDPSPlateSegment> mcDPSPlateSegments = mcDPSSection.GetPlateSegmentList();
            Dictionary<int, SecDraft_PlateSegment> cSSecDraftPlateSegments_ByID = new Dictionary<int, SecDraft_PlateSegment>();
            Dictionary<int, IDesignPlateSegment> cSDesignPlateSegments_ByID = new Dictionary<int, IDesignPlateSegment>();
                
            mDBSecDraft_Section mSecDraft_Section = mcDPSSection.GetDBSecDraft_Section();

            // Each plate segment is converted once and stored under its wrapper ID in both
            // dictionaries. The design dictionary is typed to IDesignPlateSegment so stiffeners
            // can be added to it later under their own IDs. A repeated ID overwrites the earlier
            // entry.
            foreach (var mcDPSPlateSegment in mcDPSPlateSegments)
            {
                cSSecDraftPlateSegments_ByID[mcDPSPlateSegment.ID] = mcDPSPlateSegment.Convert();
                cSDesignPlateSegments_ByID[mcDPSPlateSegment.ID] = cSSecDraftPlateSegments_ByID[mcDPSPlateSegment.ID];
            }

            // The segment order follows the dictionary's enumeration of its values.
            SecDraft_Section cSSecDraft_Section = mSecDraft_Section.Convert(cSSection, cSSecDraftPlateSegments_ByID.Values.AsEnumerable());

            IList<mRolledNeck> mRolledNecks = mcDPSSection.GetRolledNeckList();
            // Rolled connections are not collected into a list here. Each one is only given the
            // macro's OwnerGuid, with false as the second SetOwnerGuid argument.
            foreach (var mRolledNeck in mRolledNecks)
            {
                RolledConnection rc = mRolledNeck.Convert(cSSecDraftPlateSegments_ByID);
                rc.SetOwnerGuid(sectionMacro.OwnerGuid, false);
            }

            mDBSectionDesignParam_Steel mSectionDesignParam_Steel = mcDPSSection.GetDBSectionDesignParam_Steel();

            SectionDesignParam_Steel cSSectionDesignParam_Steel = mSectionDesignParam_Steel.Convert(cSSection, cSSecDraftPlateSegments_ByID);

            List<ImStiffener> mImStiffeners = mcDPSSection.GetStiffeners();
            List<SecDraft_Stiffener> cSSecDraft_Stiffeners = new List<SecDraft_Stiffener>();
            // Wrapped stiffeners map one to one onto converted entries, and nulls are kept so
            // indexes match sectionMacro.Stiffeners. Each non-null stiffener attaches to its plate
            // segment by PlateSegmentID and is also registered under its own ID for the design
            // stiffeners. A non-null stiffener of another type adds no entry, which makes the
            // count check below throw.
            foreach (var mImStiffener in mImStiffeners)
            {
                if (mImStiffener != null)
                {
                    if (mImStiffener is mEdgeStiffener)
                    {
                        var stiff = mImStiffener as mEdgeStiffener;
                        cSSecDraft_Stiffeners.Add(stiff.Convert(cSSecDraftPlateSegments_ByID[stiff.PlateSegmentID]));
                        var s = cSSecDraft_Stiffeners.Last();
                        cSDesignPlateSegments_ByID[stiff.GetID()] = s;
                    }
                    else if (mImStiffener is mIntermediateStiffener)
                    {
                        var stiff = mImStiffener as mIntermediateStiffener;
                        cSSecDraft_Stiffeners.Add(stiff.Convert(cSSecDraftPlateSegments_ByID[stiff.PlateSegmentID]));
                        cSDesignPlateSegments_ByID[stiff.GetID()] = cSSecDraft_Stiffeners.Last();
                    }
                }
                else
                {
                    cSSecDraft_Stiffeners.Add(null);
                }
            }
            // Example: a macro with slots [edge, null] yields two entries, so slot 0 gets the new
            // edge stiffener and slot 1 gets null. A count mismatch throws after the Section was
            // already created or modified.
            if (sectionMacro.Stiffeners.Count == cSSecDraft_Stiffeners.Count)
                for (int i = 0; i < cSSecDraft_Stiffeners.Count; i++)
                {
                    sectionMacro.SetStiffenerAt(i, cSSecDraft_Stiffeners[i]);
                }
            else
            {
                throw new Exception("Macro has wrong number of stiffeners: " + cSSecDraft_Stiffeners.Count + " should have: " + sectionMacro.Stiffeners.Count + " on macroCode: " + sectionMacro.SectionMacroCode);
            }
           
            List<mDesignStiffener> mDesignStiffeners = mcDPSSection.GetDesignStiffeners();
            List<SecDraft_DesignStiffener> cSDesignStiffeners = new List<SecDraft_DesignStiffener>();
            // The two ID lists resolve through the design dictionary, which holds plate segments
            // and stiffeners, and an unknown ID there throws. Supported and web plates are looked
            // up only among plate segments and become null when missing.
            foreach (var mDesignStiffener in mDesignStiffeners)
            {               
                List<IDesignPlateSegment> plateSegments1 = new List<IDesignPlateSegment>();
                foreach (var id in mDesignStiffener.PlateSegmentIDs1)
                {                    
                    plateSegments1.Add(cSDesignPlateSegments_ByID[id]);
                }
                List<IDesignPlateSegment> plateSegments2 = new List<IDesignPlateSegment>();
                foreach (var id in mDesignStiffener.PlateSegmentIDs2)
                {
                    plateSegments2.Add(cSDesignPlateSegments_ByID[id]);
                }
                cSDesignStiffeners.Add(CreateDesignStiffener(plateSegments1, plateSegments2, cSSecDraft_Section, 
                                                            cSSecDraftPlateSegments_ByID.ContainsKey(mDesignStiffener.SupportedPlateID) ? cSSecDraftPlateSegments_ByID[mDesignStiffener.SupportedPlateID] : null,
                                                            cSSecDraftPlateSegments_ByID.ContainsKey(mDesignStiffener.WebPlateID) ? cSSecDraftPlateSegments_ByID[mDesignStiffener.WebPlateID] : null,
                                                            mDesignStiffener.Hw,
                                                            mDesignStiffener.AutoCalculate.ConvertEnumByName<TredMethod>(),
                                                            mDesignStiffener.SigmaCr_N,
                                                            mDesignStiffener.SigmaCr_M,
                                                            mDesignStiffener.K_N,
                                                            mDesignStiffener.K_M, 
                                                            mDesignStiffener.Type.ConvertEnumByName<DesignStiffenerType>()));
            }

            // coated is true only when the material is CoatedSteel; Steel and any other ISteel
            // give false. It selects which outline the wrapper returns.
            bool coated = false;
            if (material is Steel steel)
            {
                coated = false;
            }
            else if (material is CoatedSteel) 
            {
                coated = true;
            }
            
            // When this fails, the Section, its draft parts and the macro's Section and stiffener
            // slots have already been set. Only null is returned.
            mcsPoly mApoly = mcDPSSection.GetSectionPolygon(coated);
            if (mApoly == null || mApoly.IsNull)
            {
                problems = "SectionPolygon was null, but there were no apparent geometric errors.";
                return null;
            }
            // The SectionItem ties the section to its converted outline polygon and material.
            // TryGetModifiedSection later reaches such items through the section's eOwnedBy
            // back-references.
            var secitem = new SectionItem(cSSection, Convert(mApoly), (IMaterial)material);
            // Unlike the rolled connections, the section's owner GUID is set with true as the
            // second argument.
            cSSection.SetOwnerGuid(sectionMacro.OwnerGuid, true);

            return cSSection;            
        }

        /// <summary>
        /// Builds the section at a point along a tapered member. The height is interpolated
        /// linearly, so StartHeight 300, EndHeight 500 and parameter 0.25 give 300 + 200 × 0.25 =
        /// 350. Returns true with section set on success. It returns false for non-steel material,
        /// and also on any exception when swallowExceptions is true.
        /// </summary>
        public static bool TryGetModifiedSection(this TaperedMember taperedMember, out Section section, float parameter, bool swallowExceptions = true)
        {
            section = null;
            float newHeight = taperedMember.StartHeight + (taperedMember.EndHeight - taperedMember.StartHeight) * parameter;
            try
            {
                // The macro and the design parameters are the first holders found through eOwnedBy
                // back-references on the beam's section. Null propagation yields null when the
                // beam, section or holder is missing.
                SectionMacro beamSectionMacro = taperedMember.Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy)?.FirstOrDefault();
                SectionDesignParam_Steel sectionDesignParam_Steel = taperedMember.Beam?.Section?.GetBackRefHoldersWhere<SectionDesignParam_Steel>(eReferenceType.eOwnedBy)?.FirstOrDefault();

                SectionMacro newSecMacro = null;

                float d;
                // d receives the macro's current height. A failure throws and is caught below.
                if (!TaperedMember.GetSectionHeight(beamSectionMacro, out d)) 
                    throw new ApplicationException("Not supported section macro: this macro can not be tapered.");
                // Only these five macro types can taper. Each is deep-copied so the beam's own
                // macro keeps its values, and the circular ones take newHeight as their Diameter.
                switch (beamSectionMacro)
                {
                    case RolledRHS _:
                        newSecMacro = (beamSectionMacro as RolledRHS).DeepValueCopy();
                        (newSecMacro as RolledRHS).Height = newHeight;
                        break;
                    case ColdRHS _:
                        newSecMacro = (beamSectionMacro as ColdRHS).DeepValueCopy();
                        (newSecMacro as ColdRHS).Height = newHeight;
                        break;
                    case WeldedIorH _:
                        newSecMacro = (beamSectionMacro as WeldedIorH).DeepValueCopy();
                        (newSecMacro as WeldedIorH).Height = newHeight;
                        break;
                    case ColdCHS _:
                        newSecMacro = (beamSectionMacro as ColdCHS).DeepValueCopy();
                        (newSecMacro as ColdCHS).Diameter = newHeight;
                        break;
                    case RolledCHS _:
                        newSecMacro = (beamSectionMacro as RolledCHS).DeepValueCopy();
                        (newSecMacro as RolledCHS).Diameter = newHeight;
                        break;
                    default:
                        throw new ApplicationException("Not supported section macro: this macro can not be tapered.");
                }
                double tappEccentricity = (d - newHeight) / 2; //here we assume that the same region of plate ends have been changed

                // Example: d = 400 and newHeight = 350 give 25 for Bottom, -25 for Top and 0 for
                // Centric. Any other format throws NotImplementedException.
                switch (taperedMember.Format)
                {
                    case Placement.Centric:
                        tappEccentricity = 0;
                        break;
                    case Placement.Bottom:
                        break;
                    case Placement.Top:
                        tappEccentricity *= -1;
                        break;
                    default:
                        throw new NotImplementedException($"Section Y eccentricity adjustment for tapering format: {taperedMember.Format} is not implemented!");
                }

                // A non-steel material returns false without throwing.
                if (newSecMacro != null && taperedMember.Beam.Section.Material is ISteel steel)
                {
                    newSecMacro.Section = null; // to prevent parent section modification                        
                    // Builds through SectionByMacroBuilder.Instance with the beam section's name
                    // and the design parameters' shaping method. No toBeModified is passed, so a
                    // new section results.
                    section = SectionByMacroBuilder.Instance.BuildSectionByMacro(newSecMacro, steel, taperedMember.Beam.Section.Name, sectionDesignParam_Steel.ShapingMethod, out string problems);
                    // section already holds this result, even when it is null or invalid, before
                    // the throw.
                    if (section?.IsValid() != true)
                    {
                        throw new ApplicationException("Could not create tapered section, problems reported by section builder: " + problems);
                    }
                    // Moves every edge of every owned SectionItem polygon along Y by the
                    // eccentricity. This lines the smaller section up with the top or bottom of
                    // the original.
                    foreach(var edge in section.GetBackRefHoldersWhere<SectionItem>(eReferenceType.eOwnedBy).SelectMany(sectionItem => sectionItem.Polygon.Edges))
                    {
                        edge.Translate(0, tappEccentricity, 0);
                    }
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                // When swallowing, section may still hold a built but invalid result from before
                // the failure.
                if (swallowExceptions)
                    return false;
                else
                    throw;
            }
            return true;
        }
        #endregion
        #endregion
    }
}
