/*
 * Converts the native section data held by the managed wrappers into the model's own section
 * objects. Nearly every conversion fills a deserialization proxy, gives it a new Guid and calls
 * Deserialize with a fresh error handler. BuildSectionByMacro runs the whole chain. It turns the
 * macro's stiffeners into wrapper stiffeners and lets the native creator build the section. It
 * then converts the section, the plate segments, the draft section, rolled necks, design
 * parameters, stiffeners, design stiffeners and the outline polygon. Plate segments are converted
 * first and stored by native integer ID, because every later step resolves its references through
 * those dictionaries. TryGetModifiedSection interpolates a height along a tapered member, rebuilds
 * the section from an altered macro copy and shifts its edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorroRex.ManagedWrappers;
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Errors;
using DalraVan.Util.Other;
using BucklingCurve = DalraVan.Constants.BucklingCurve;
using DesignCode = DalraVan.Constants.DesignCode;
using Line = DalraVan.ModelObjects.Geometry.Line;
using mRolledNeck = NorroRex.ManagedWrappers.mRolledNeck;
using PlateBucklingType = DalraVan.Constants.PlateBucklingType;
using PlateEccentricity = DalraVan.Constants.PlateEccentricity;
using PlateSide = DalraVan.Constants.PlateSide;
using Section = DalraVan.ModelObjects.Sections.Section;
using SectionGeometryClosedness = DalraVan.Constants.SectionGeometryClosedness;
using SectionType = DalraVan.Constants.SectionType;
using SecDraft_SectionType = DalraVan.Constants.SecDraft_SectionType;
using eLTB_CalcMode = DalraVan.Constants.eLTB_CalcMode;
using IntermediateStiffnerType = DalraVan.Constants.IntermediateStiffnerType;

namespace RenroDor.ModelObjects.Sections
{
   /// <summary>
   /// Holds no state of its own. The dictionaries that map native IDs to converted objects exist
   /// only as locals inside BuildSectionByMacro, so each build starts from empty lookups.
   /// </summary>
   public static class SectionBuilder
    {
        /// <summary>
        /// Builds a new section object with a fresh Guid. The wrapper's section type is matched to
        /// SectionType by its name string, so Enum.Parse throws ArgumentException when the two
        /// enums disagree on a name. Name, subtype, origin, parameters and material are copied
        /// across as they are.
        /// </summary>
        internal static DalraVan.ModelObjects.Sections.Section CreateFromManagedWrapper(mDBSection mDBSection, ISteel material)
        {
            var p = new DalraVan.ModelObjects.Sections.Section.DeserializationProxy {
                InstanceGuid = Guid.NewGuid(),
                Name = mDBSection.Name,
                SecType = (SectionType)Enum.Parse(typeof(SectionType), mDBSection.Type.ToString()),
                SubType = mDBSection.SubType,
                Origin = mDBSection.Origin,
                Parameters = mDBSection.Parameters,
                Material = material,



            };

            // Each conversion gets its own error handler. It wraps a BasicErrorHandler and
            // describes the object by its type ID with an empty list of dynamic attributes; the
            // same pattern is used throughout this class.
            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mDBSection_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());
            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Refills an existing section in place rather than creating one. The proxy gets no
        /// InstanceGuid, so the target keeps its identity. The material parameter here is any
        /// IMaterial, wider than the ISteel that CreateFromManagedWrapper takes.
        /// </summary>
        internal static void ResetAndReloadFrom(this DalraVan.ModelObjects.Sections.Section target, mDBSection mDBSection, IMaterial material)
        {
            var p = new DalraVan.ModelObjects.Sections.Section.DeserializationProxy
            {
                Name = mDBSection.Name,
                SecType = (SectionType)Enum.Parse(typeof(SectionType), mDBSection.Type.ToString()),
                SubType = mDBSection.SubType,
                Origin = mDBSection.Origin,
                Parameters = mDBSection.Parameters,
                Material = material,
            };

            // Resolves to the Section's own ResetAndReloadFrom overload that takes a proxy, not to
            // this extension method. Callers already holding target therefore see the reloaded
            // data without receiving a new object.
            target.ResetAndReloadFrom(p, material);
        }


        /// <summary>
        /// Copies the three components unchanged, with no scaling or normalisation; ConvertToVector
        /// below does the same for a direction.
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
        /// Turns a wrapper matrix into a plane. First it checks that the axes form a right-handed
        /// system: X cross Y must equal Z within 0.0001. For example, X=(1,0,0) and Y=(0,1,0) give
        /// (0,0,1), so a Z of (0,0,-1) makes the call throw ArithmeticException.
        /// </summary>
        public static Plane Convert(this csMatrix csMatrix)
        {
            var X = csMatrix.X.ConvertToVector();
            var Y = csMatrix.Y.ConvertToVector();
            var Z = csMatrix.Z.ConvertToVector();

            if (!X.CrossProduct(Y).EqualsWithTolerance(Z, 0.0001))
            {
                throw new ArithmeticException("De-wrapped plane vectors do not create a right handed coordinate system.");
            }

           // Z serves only for the handedness check above; the plane itself is defined by the
           // origin O and the two in-plane axes X and Y.
           return new Plane(csMatrix.O.ConvertToPoint(), csMatrix.X.ConvertToVector(), csMatrix.Y.ConvertToVector());
        }

        /// <summary>
        /// Builds a model arc from a wrapper arc. Its local coordinate system comes from the arc's
        /// matrix through Convert above, so a left-handed matrix makes this call throw as well.
        /// OwnerGuid is left empty here.
        /// </summary>
        internal static Arc Convert(this mcsArc mcsArc)
        {
            var a = new Node(mcsArc.GetA.ConvertToPoint());
            Node b;

            // A full circle starts and ends at the same point, so end is the very same Node
            // instance as start instead of a second node at equal coordinates.
            if (mcsArc.IsCircle)
            {
                b = a;
            }
            else
            {
                b = new Node(mcsArc.GetB.ConvertToPoint());
            }

            var p = new Arc.CSArcProxy
            {
                InstanceGuid = Guid.NewGuid(),
                OwnerGuid = Guid.Empty,
                LocalCoordsys = new CoordinateSystem(mcsArc.GetMatrix.Convert()),
                Clockwise = mcsArc.Clockwise,

                Start = a,
                End = b,
                Origo = new Node(mcsArc.GetC.ConvertToPoint())
            };
            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mcsArc_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());
            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// A straight edge needs only its two end points A and B; no proxy or error handler is
        /// involved.
        /// </summary>
        internal static Line Convert(this mcsLine mcsEdge)
        {
            return new Line(mcsEdge.GetA.ConvertToPoint(), mcsEdge.GetB.ConvertToPoint());
        }


        /// <summary>
        /// Dispatches on the runtime wrapper type. An edge that is neither an mcsLine nor an mcsArc
        /// yields null, and that null is passed on as is, for example into the polygon edge list in
        /// Convert(mcsPoly).
        /// </summary>
        internal static IEdge GetCSModelObjectEdge(mcsEdge mcsEdge)
        {
            IEdge edge = null;

            if (mcsEdge is mcsLine)  edge = (mcsEdge as mcsLine).Convert();
            if (mcsEdge is mcsArc)   edge = (mcsEdge as mcsArc).Convert();

            return edge;
        }

        /// <summary>
        /// Each call creates a new plate segment with a new Guid. Converting the same native
        /// segment twice therefore gives two distinct objects, which is why BuildSectionByMacro
        /// converts each segment once and reuses it through its dictionary. Eccentricity and each
        /// buckling type are mapped between enums by name.
        /// </summary>
        internal static SecDraft_PlateSegment Convert(this mcDPSPlateSegment mcDPSPlateSegment)
        {

            var edge = GetCSModelObjectEdge(mcDPSPlateSegment.pEdge);

            var p = new SecDraft_PlateSegment.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                Edge = edge,
                Thickness =  mcDPSPlateSegment.Thickness,
                Eccentricity = mcDPSPlateSegment.Eccentricity.ConvertEnumByName<PlateEccentricity>(),
                BucklingTypes = mcDPSPlateSegment.BucklingTypes.Select(e => e.ConvertEnumByName<PlateBucklingType>()).ToList(),
            };

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mcDPSPlateSegment_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Links the draft section to the already built section and to the converted plate
        /// segments. The segments are copied into a list in the order the enumerable yields them;
        /// from BuildSectionByMacro that is the dictionary's Values order. The drawing origin
        /// coordinates are copied unchanged.
        /// </summary>
        internal static SecDraft_Section Convert(this mDBSecDraft_Section mDBSecDraft_Section,Section cSSection, IEnumerable<SecDraft_PlateSegment> csSecDraftPlateSegments)
        {
            var p = new SecDraft_Section.DeserializationProxy()
            {
                InstanceGuid = Guid.NewGuid(),

                Section = cSSection,
                Type = mDBSecDraft_Section.Type.ConvertEnumByName<SecDraft_SectionType>(),
                PlateSegments = csSecDraftPlateSegments.ToList(),

                DrawingOrigo_X = mDBSecDraft_Section.DrawingOrigo_X,
                DrawingOrigo_Y = mDBSecDraft_Section.DrawingOrigo_Y
            };

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mDBSecDraft_Section_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Resolves the web and every flange by native plate segment ID. An ID missing from the
        /// dictionary throws KeyNotFoundException, so every plate segment must be converted and
        /// stored before any rolled neck is converted.
        /// </summary>
        internal static RolledConnection Convert(this mRolledNeck mRolledNeck, IDictionary<int, SecDraft_PlateSegment> csSecDraftPlateSegments_ByID)
        {
            var p = new RolledConnection.DeserializationProxy()
            {
                InstanceGuid = Guid.NewGuid(),

                Radius = mRolledNeck.Radius,
                Web = csSecDraftPlateSegments_ByID[mRolledNeck.GetWebID()],
                Flanges = mRolledNeck.GetFlangeIDs().Select(id => csSecDraftPlateSegments_ByID[id]).ToList(),
            };

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mRolledNeck_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Maps each design code, buckling curve and shape setting by enum name. The four plate
        /// segment ID lists become lists of converted segments taken from the dictionary, so the
        /// same ordering rule as for rolled necks applies: an unknown ID throws
        /// KeyNotFoundException.
        /// </summary>
        internal static SectionDesignParam_Steel Convert(this mDBSectionDesignParam_Steel mSectionDesignParam_Steel,
            DalraVan.ModelObjects.Sections.Section cSSection, IDictionary<int, SecDraft_PlateSegment> csSecDraftPlateSegments_ByID)
        {
            var p = new SectionDesignParam_Steel.DeserializationProxy()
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

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mDBSectionDesignParam_Steel_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Attaches the stiffener to one end of its plate segment. FromA picks the StartNode of the
        /// segment's edge, otherwise the EndNode. The node object is shared with the edge rather
        /// than copied.
        /// </summary>
        internal static SecDraft_EdgeStiffener Convert(this mEdgeStiffener mEdgeStiffener, SecDraft_PlateSegment plateSegment)
        {
            var p = new SecDraft_EdgeStiffener.DeserializationProxy
            {
                InstanceGuid = Guid.NewGuid(),
                PlateSegment = plateSegment,
                Name = mEdgeStiffener.Name,
                BucklingType = mEdgeStiffener.BucklingType.ConvertEnumByName<PlateBucklingType>(),
                Type = mEdgeStiffener.Type.ConvertEnumByName<EdgeStiffnerType>(),
                Radius = mEdgeStiffener.Radiuses,
                Length = mEdgeStiffener.Lengths,
                AngleDeg = mEdgeStiffener.Angles,
                Node = mEdgeStiffener.FromA ? 
                       plateSegment.Edge.StartNode :
                       plateSegment.Edge.EndNode
            };

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mRolledNeck_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Copies the intermediate stiffener's position on the plate (the reference end, the
        /// distance and the plate side) and its shape values. The enum fields are mapped by name.
        /// </summary>
        internal static SecDraft_IntermediateStiffener Convert(this mIntermediateStiffener mStiff, SecDraft_PlateSegment plateSegment)
        {
            var p = new SecDraft_IntermediateStiffener.DeserializationProxy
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

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mRolledNeck_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Unlike the other builders, this one takes plain values rather than a wrapper object, so
        /// BuildSectionByMacro must resolve every ID before calling it. The proxy is filled from
        /// those values and then deserialized.
        /// </summary>
        internal static SecDraft_DesignStiffener CreateDesignStiffener(
            List<IDesignPlateSegment> plateSegments1,
            List<IDesignPlateSegment> plateSegments2,
            SecDraft_Section secDraft,
            SecDraft_PlateSegment supportedPlate,
            SecDraft_PlateSegment webPlate,
            float hw,
            TredMethod tredMethod,
            double sigmaCr_N,
            double sigmaCr_M,
            double k_N,
            double k_M,
            DesignStiffenerType type)


        {
            var p = new SecDraft_DesignStiffener.DeserializationProxy()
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

            var errorHandler = new SpecificErrorHandler(p, new ObjDesc(ObjectType.mDesignStiffener_ID, new List<DynamicAttrDesc>()),
                new BasicErrorHandler());

            // The two plate segment lists are assigned only when not null, so a null argument
            // leaves whatever the proxy holds by default. BuildSectionByMacro always passes lists,
            // though they may be empty.
            if (plateSegments1 != null) p.PlateSegments1 = plateSegments1;
            if (plateSegments2 != null) p.PlateSegments2 = plateSegments2;

            return p.Deserialize(errorHandler);
        }

        /// <summary>
        /// Converts an outline recursively, but only one level deep: each hole is converted with
        /// asHole set to true. The outer polygon is built with its holes and an empty owner Guid; a
        /// hole is built as a POLYGON_HOLE without a hole list.
        /// </summary>
        internal static Polygon Convert(mcsPoly mcsPoly, bool asHole= false)
        {
            var mcEdges = mcsPoly.GetEdges();
            var edgeList = new List<IEdge>();

            foreach (var mcsEdge in mcEdges)
            {
                edgeList.Add(GetCSModelObjectEdge(mcsEdge));
            }

            var mcsHoles = mcsPoly.GetHoles();
            var holes = new List<Polygon>();

            foreach (var hole in mcsHoles)
            {
                holes.Add(Convert(hole, true));
            }

            if (asHole)
            {
                // A hole's own holes are converted before this check runs, so the exception only
                // comes after that work has been done.
                if (holes.Count != 0) throw new Exception("Polygon holes are not allowed to have further holes in them.");

                return new Polygon(edgeList, POLYGON_type.POLYGON_HOLE);
            }
            else
            {
              return new Polygon(edgeList, holes, Guid.Empty);
            }
        }


        /// <summary>
        /// Builds a section from a macro through the native creator. It returns null and sets
        /// problems when the geometry check fails or no outline polygon is produced. When
        /// toBeModified is given, that object is reloaded and returned instead of a new section.
        /// Mismatched stiffener counts and unsupported stiffener types throw rather than return
        /// null.
        /// </summary>
        public static DalraVan.ModelObjects.Sections.Section BuildSectionByMacro(
            SectionMacro sectionMacro,
            ISteel material, 
            string name, 
            eShapingMethod shapingMethod,
            out string problems,
            DalraVan.ModelObjects.Sections.Section toBeModified = null,
            SectionType sectionType = SectionType.ST_SteelSection,
            eThicknessToleranceType thTolerance = eThicknessToleranceType.RequiredAV_NOMINAL,
            string origin = "API",
            bool createRotatedCopy = false)
        {
            // Assigned first so the out parameter has a value on every path. It is then passed by
            // ref to the native creator, which can write its own messages into it.
            problems = "";

            // Positions in this list mirror sectionMacro.Stiffeners index by index. A null entry
            // keeps its slot so that the stiffener the creator returns at index i still matches
            // macro stiffener i.
            List<ImStiffener> stiffeners = new List<ImStiffener>();

            foreach (var stiffener in sectionMacro.Stiffeners)
            {
                if (stiffener is SecDraft_EdgeStiffener edgeStiffener)
                {
                    stiffeners.Add(mEdgeStiffener.Create(edgeStiffener.Name, edgeStiffener.Type.ConvertEnumByName<NorroRex.WrappedConstants.EdgeStiffnerType>(),
                           edgeStiffener.BucklingType.ConvertEnumByName<NorroRex.WrappedConstants.PlateBucklingType>(),
                       edgeStiffener.Radius,
                       edgeStiffener.Length,
                       edgeStiffener.AngleDeg
                       ));
                }
                else if (stiffener is SecDraft_IntermediateStiffener intermediateStiffener)
                {
                    stiffeners.Add(mIntermediateStiffener.Create(
                           intermediateStiffener.Name,
                           intermediateStiffener.Type.ConvertEnumByName<NorroRex.WrappedConstants.IntermediateStiffnerType>(),
                           intermediateStiffener.DistanceFrom.ConvertEnumByName<NorroRex.WrappedConstants.eEnd>(),
                           intermediateStiffener.Distance,
                           intermediateStiffener.PlateSide.ConvertEnumByName<NorroRex.WrappedConstants.PlateSide>(),
                           intermediateStiffener.Diameter,
                           intermediateStiffener.Length1,
                           intermediateStiffener.Height,
                           intermediateStiffener.Alpha,
                           intermediateStiffener.Radius)
                        );
                }
                else if (stiffener == null)
                {
                    stiffeners.Add(null);
                }
                else
                {
                    // Any other stiffener type stops the build before the native creator is
                    // called.
                    throw new NotImplementedException(
                        $"this stiffener type is not implemented for managed section creation by macro: {stiffener.GetType()}");
                }
            }


            // The macro code is passed as its integer value and the yield strength Fy is narrowed
            // to float. The enum settings are mapped by name onto the wrapper's constants.
            var mcsection = mcDPSSectionCreator.Create(
                (int)sectionMacro.SectionMacroCode,
                sectionMacro.Data,
                name,
                shapingMethod.ConvertEnumByName<NorroRex.WrappedConstants.eShapingMethod>(),
                origin,
                sectionType.ConvertEnumByName<NorroRex.WrappedConstants.SectionType>(),
                thTolerance.ConvertEnumByName<NorroRex.WrappedConstants.eThicknessToleranceType>(),
                createRotatedCopy,
                (float)material.Fy,
                ref problems,
                stiffeners);

            // Whatever the creator wrote into problems is replaced here by this general message.
            if (mcsection == null || !mcsection.IsGeometryCheckSuccesful())
            {
                problems = "General geometric error, usually self intersection.";
                return null;

            }

            var dbSection = mcsection.GetDBSection();

            DalraVan.ModelObjects.Sections.Section csSection;

            // A new section gets a new Guid. A section to be modified is refilled in place, so the
            // returned object is the same one the caller passed in.
            if (toBeModified == null)
            {
                csSection = CreateFromManagedWrapper(dbSection, material);
            }
            else
            {
                csSection = toBeModified;
                toBeModified.ResetAndReloadFrom(dbSection, material);
            }

            // The macro points at the section before its parts are converted, so it already refers
            // to the object being filled.
            sectionMacro.Section = csSection;

            var mcsPlateSegments = mcsection.GetPlateSegmentList();

            var segmentDictionary = new Dictionary<int, SecDraft_PlateSegment>();
            // Maps native IDs to both plate segments and stiffeners, because a design stiffener's
            // ID lists can refer to either. Entries are set through the indexer, so a stiffener ID
            // equal to a segment ID replaces that segment's entry instead of throwing.
            var stiffenerDictionary = new Dictionary<int, IDesignPlateSegment>();

            foreach (var plateSegment in mcsPlateSegments)
            {
                // Each native segment is converted exactly once, and the same object is stored in
                // both dictionaries.
                segmentDictionary[plateSegment.ID] = plateSegment.Convert();
                stiffenerDictionary[plateSegment.ID] = segmentDictionary[plateSegment.ID];
            }

            var dbSecDraft = mcsection.GetDBSecDraft_Section();
            // Uses the dictionary's Values as the draft section's segment list, so that list holds
            // the same instances the later lookups return.
            var secDraft = dbSecDraft.Convert(csSection, segmentDictionary.Values.AsEnumerable());


            var rolledNecks = mcsection.GetRolledNeckList();

            foreach (var rolledNeck in rolledNecks)
            {
                // Needs segmentDictionary to be complete, since the web and flanges are looked up
                // by ID.
                rolledNeck.Convert(segmentDictionary)
                    .SetOwnerGuid(sectionMacro.OwnerGuid, false); //We set the owner manually to the paralell section macro
            }

            // Runs after the segments are stored because the shear and flange ID lists are
            // resolved through segmentDictionary.
            mcsection.GetDBSectionDesignParam_Steel().Convert(csSection, segmentDictionary);


            // Native stiffeners come back in macro order; a null entry is kept as null so that
            // indices stay aligned for the count check below.
            var mcStiffeners = mcsection.GetStiffeners();
            var stiffeners_new = new List<SecDraft_Stiffener>();

            foreach (var mcStiffener in mcStiffeners)
            {
                if (mcStiffener != null)
                {
                    if (mcStiffener is mEdgeStiffener edgeStiffener)
                    {
                        // The stiffener is attached to the converted segment named by its
                        // PlateSegmentID and registered under its own ID so that design stiffeners
                        // can find it.
                        stiffeners_new.Add(edgeStiffener.Convert(segmentDictionary[edgeStiffener.PlateSegmentID]));
                        stiffenerDictionary[edgeStiffener.GetID()] = stiffeners_new.Last();
                    }
                    else if (mcStiffener is mIntermediateStiffener intermediateStiffener)
                    {
                        stiffeners_new.Add(intermediateStiffener.Convert(segmentDictionary[intermediateStiffener.PlateSegmentID]));
                        stiffenerDictionary[intermediateStiffener.GetID()] = stiffeners_new.Last();
                    }
                }
                else
                {
                    stiffeners_new.Add(null);
                }
            }

            // The converted stiffeners replace the macro's own at the same index. For example, a
            // macro with [edge, null] gets back two entries and both slots are set. A different
            // count throws and names the macro code.
            if (sectionMacro.Stiffeners.Count == stiffeners_new.Count)
            {
                for (int i = 0; i < stiffeners_new.Count; i++)
                {
                    sectionMacro.SetStiffenerAt(i, stiffeners_new[i]);
                }
            }
            else
            {
                throw new Exception(
                    "Macro has wrong number of stiffeners: " + stiffeners_new.Count +
                    " should have: " + sectionMacro.Stiffeners.Count + " on macroCode: " + sectionMacro.SectionMacroCode);
            }

            // Each design stiffener's ID lists are resolved through stiffenerDictionary, so an ID
            // that is neither a segment nor a stiffener throws KeyNotFoundException. The supported
            // plate and the web plate are optional and become null when their ID is not a known
            // segment.
            var designStiffeners = mcsection.GetDesignStiffeners();
            var csDesignStiffs = new List<SecDraft_DesignStiffener>();

            foreach (var designStiffener in designStiffeners)
            {
                var plateSegments1 = new List<IDesignPlateSegment>();

                foreach (var intId in designStiffener.PlateSegmentIDs1)
                {
                    plateSegments1.Add(stiffenerDictionary[intId]);
                }

                var plateSegments2 = new List<IDesignPlateSegment>();

                foreach (var intId in designStiffener.PlateSegmentIDs2)
                {
                    plateSegments2.Add(stiffenerDictionary[intId]);
                }

                csDesignStiffs.Add(CreateDesignStiffener(
                    plateSegments1,
                    plateSegments2,
                    secDraft,
                    segmentDictionary.ContainsKey(designStiffener.SupportedPlateID)
                        ? segmentDictionary[designStiffener.SupportedPlateID]
                        : null,
                    segmentDictionary.ContainsKey(designStiffener.WebPlateID)
                        ? segmentDictionary[designStiffener.WebPlateID]
                        : null,
                    designStiffener.Hw,
                    designStiffener.AutoCalculate.ConvertEnumByName<TredMethod>(),
                    designStiffener.SigmaCr_N,
                    designStiffener.SigmaCr_M,
                    designStiffener.K_N,
                    designStiffener.K_M,
                    designStiffener.Type.ConvertEnumByName<DesignStiffenerType>()
                ));
            }

            // The arms are tested in order and the first match wins. Only CoatedSteel asks for a
            // filled polygon; Steel and any other material ask for an unfilled one.
            var filled = material switch
            {
                Steel => false,
                CoatedSteel => true,
                _ => false
            };

            var mcsPoly = mcsection.GetSectionPolygon(filled);

            // Both a null reference and a wrapper reporting IsNull count as a missing outline,
            // even though the geometry check passed.
            if (mcsPoly == null || mcsPoly.IsNull)
            {
                problems = "SectionPolygon was null, but there were no apparent geometric errors.";
                return null;
            }

            // ReSharper disable once ObjectCreationAsStatement
            new SectionItem(csSection, Convert(mcsPoly),material);

            // The owner is set last, once all the parts above exist.
            csSection.SetOwnerGuid(sectionMacro.OwnerGuid, AutoRedoActionDeleteIrrelevantRefs: true);

            return csSection;
        }

        /// <summary>
        /// Returns false, rather than throwing, when the material is not steel. When
        /// swallowExceptions is true, every other failure also becomes false. The section out value
        /// is null until a build gets far enough.
        /// </summary>
        public static bool TryGetModifiedSection(this TaperedMember taperedMember, out DalraVan.ModelObjects.Sections.Section section, float parameter, bool swallowExceptions = true)
        {
            section = null;



            // Linear interpolation between the end heights. For example, a start of 400, an end of
            // 200 and a parameter of 0.25 give 400 + (200 - 400) * 0.25 = 350.
            var newHeight = taperedMember.StartHeight + (taperedMember.EndHeight - taperedMember.StartHeight) * parameter;

            try
            {
                // The macro and the design parameters are found through the section's N_XY back
                // references. The null-conditional chain yields null when the beam, the section or
                // the lookup result is missing.
                var macro = taperedMember.Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(
                    DalraVan.ModelObjects.General.eReferenceType.N_XY)?.FirstOrDefault();

                var parallelSectionData = taperedMember.Beam?.Section?.GetBackRefHoldersWhere<SectionDesignParam_Steel>(
                    DalraVan.ModelObjects.General.eReferenceType.N_XY)?.FirstOrDefault();


                SectionMacro newMacro = null;

                // The height check on the macro comes first; a macro that is null or has no height
                // takes the throw path, which ends in the catch below.
                if (!TaperedMember.GetSectionHeight(macro, out var originalHeight))
                {
                    throw new ApplicationException("Not supported section macro: this macro can not be tapered.");
                }

                switch (macro)
                {
                    case RolledRHS rhsMacro:
                        {
                            var rhsMacro_tapered = rhsMacro.DeepValueCopy();
                            rhsMacro_tapered.Height = newHeight;
                            newMacro = rhsMacro_tapered;
                            break;
                        }
                    case ColdRHS rhsMacro:
                        {
                            var rhsMacro_tapered = rhsMacro.DeepValueCopy();
                            rhsMacro_tapered.Height = newHeight;
                            newMacro = rhsMacro_tapered;
                            break;
                        }
                    case WeldedIorH rhsMacro:
                        {
                            var weldedIorH_tapered = rhsMacro.DeepValueCopy();
                            weldedIorH_tapered.Height = newHeight;
                            newMacro = weldedIorH_tapered;
                            break;
                        }
                    case ColdCHS chsMacro:
                        {
                            var chsMacro_tapered = chsMacro.DeepValueCopy();
                            chsMacro_tapered.Diameter = newHeight;
                            newMacro = chsMacro_tapered;
                            break;
                        }
                    case RolledCHS chsMacro:
                        {
                            var chsMacro_tapered = chsMacro.DeepValueCopy();
                            chsMacro_tapered.Diameter = newHeight;
                            newMacro = chsMacro_tapered;
                            break;
                        }
                    default:
                        throw new ApplicationException("Not supported section macro: this macro can not be tapered.");
                }

                // The outline's vertical offset is half the change in height. For example, an
                // original height of 400 and a new height of 350 give 25.
                var diff = (originalHeight - newHeight) / 2;




                // All three handled formats end in the same build code and differ only in the
                // shift. POSITIVEXBEAM shifts by 0, NEGATIVEZBEAM by the negated half change (-25
                // in the example), and NEGATIVEXBEAM by +25. Any other format throws
                // NotImplementedException.
                switch (taperedMember.Format)
                {
                    case TaperingFormat.POSITIVEXBEAM:
                        diff = 0;
                        goto case TaperingFormat.NEGATIVEXBEAM;
                    case TaperingFormat.NEGATIVEZBEAM:
                        diff *= -1;
                        goto case TaperingFormat.NEGATIVEXBEAM;
                    case TaperingFormat.NEGATIVEXBEAM:
                        // A material that is not ISteel returns false directly, without going
                        // through the catch.
                        if (newMacro != null && taperedMember.Beam.Section.Material is ISteel taperedMemberMaterial)
                        {
                            newMacro.Section = null;
                            // The shaping method comes from the design parameters found above;
                            // when none were found, parallelSectionData is null and dereferencing
                            // it throws, which the catch turns into false when swallowing.
                            section = SectionByMacroBuilder.Instance.BuildSectionByMacro(
                                    newMacro, taperedMemberMaterial, taperedMember.Beam.Section.Name,
                                    parallelSectionData.ShapingMethod
                                    , out var problems);


                            // A null section and one that fails IsValid are both treated as
                            // failures, and the builder's problems text is carried in the message.
                            if (!(section?.IsValid() ?? false))
                            {
                                throw new ApplicationException("Could not create tapered section, problems reported by section builder: " + problems);
                            }

                            // Every edge of every SectionItem polygon that refers to the new
                            // section is moved along Y by diff. Node objects shared between edges
                            // are reached through each edge that holds them.
                            var edges = section.GetBackRefHoldersWhere<SectionItem>(
                                    DalraVan.ModelObjects.General.eReferenceType.N_XY)
                                .SelectMany(sectionItem => sectionItem.Polygon.Edges);

                            foreach (var edge in edges)
                            {
                                edge.Translate(0, diff, 0);
                            }

                        }
                        else
                        {
                            return false;
                        }

                        break;
                    default:
                        throw new NotImplementedException("Section Y eccentricity adjustment for tapering format: " + taperedMember.Format + " is not implemented!");
                }
            }
            catch (System.Exception )
            {
                // A bare throw rethrows the original exception with its stack trace intact.
                if (swallowExceptions) return false;
                throw;
            }

            

            // Reached only after a section has been built, checked and shifted.
            return true;
        }
    }
}
