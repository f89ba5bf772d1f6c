/*
 * Reads structural model objects (composite section parameters, releases, supports, links, beams
 * and load groups) from a schema-driven database reader. Every method follows the same pattern. It
 * creates a deserialization proxy and a SpecificErrorHandler that wraps the caller's handler. It
 * then walks the schema's attribute descriptors in order and switches on each attribute name to a
 * typed reader call that fills one proxy field. Attributes that no case matches go to a shared
 * common-attribute routine. Only the final proxy.Deserialize call, made after the loop, turns the
 * collected values into the model object. Methods with a Pre_ suffix map an older attribute layout
 * onto current proxy fields.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Serialization.Errors;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Structural.Concrete;
using DalraVan.Constants;
using System.Text;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Load;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;

namespace DalraVan.Serialization
{
    public partial class DBDeSerializer
    {



        /// <summary>
        /// Fills a CompositeParams proxy from the schema's attributes. Object references (section,
        /// trapezoid material) are resolved through reader.GetObject, which receives the specific
        /// error handler. Plain numeric and boolean values are read without one.
        /// </summary>
        public static CompositeParams DeserializeCompositeParams_Pre_6_0_0(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new CompositeParams.CompositeParamsProxy();
            // Binds error reporting to this proxy and schema, so problems are reported against the
            // object being built. The same instance goes to every GetObject and GetEnum call and
            // to the final Deserialize.
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            // The loop follows the schema's attribute order, not the order of the cases. An
            // attribute absent from the schema leaves its proxy field at its default. An attribute
            // listed twice is assigned twice, and the later value wins.
            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.SECTIONCOMPOSITE_SectionID:
                        proxy.Section = reader.GetObject<Section>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_AppliedElasticity:
                        // Enum reads pass errHandler so that a stored value can be reported
                        // against this object. The float, bool and int reads below take only the
                        // descriptor.
                        proxy.AppliedElasticity = reader.GetEnum<AppliedElasticity>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_ElasticityEffParam:
                        proxy.ElasticityEffParam = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_SideRigid:
                        proxy.SideRigid = reader.GetBool(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_SideRigidKc:
                        proxy.SideRigidKc = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_SideRigidKs:
                        proxy.SideRigidKs = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_MemberImperfectionY:
                        // Both imperfection values are read as 32-bit integers, while the
                        // stiffness and elasticity values around them are floats. The proxy fields
                        // must accept int.
                        proxy.MemberImperfectionY = reader.GetInt32(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_MemberImperfectionZ:
                        proxy.MemberImperfectionZ = reader.GetInt32(dynamicAttr);
                        break;
                    case AttributeName.SECTIONCOMPOSITE_TrapezMaterialID:
                        // The trapezoid material is resolved as IMaterial rather than a concrete
                        // material class, so any object implementing that interface can be
                        // referenced.
                        proxy.TrapezoidMaterial = reader.GetObject<IMaterial>(dynamicAttr, errHandler);
                        break;
                    default:
                        // Every attribute without a dedicated case, including any the schema adds
                        // later, falls through to DeserializeCommonAttribs instead of being
                        // ignored here.
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // Must run after the loop, because the proxy only becomes a CompositeParams once all
            // attributes have been applied. Errors raised while building go through the same
            // handler.
            return proxy.Deserialize(errHandler);
        }

        /// <summary>
        /// Reads a release with seven components indexed 0 to 6 that map in order to X, Y, Z, XX,
        /// YY, ZZ and W. Each component has a float value, an eReleaseType and an optional elastic
        /// diagram reference. For example, RELEASE_Value_3 sets XX, RELEASE_Type_3 sets XX_type and
        /// RELEASE_ElasticDiagramID_3 sets DiagramXX.
        /// </summary>
        public static Release DeserializeCSRelease(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Release.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.RELEASE_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    // Index-to-axis mapping for values: 0=X, 1=Y, 2=Z, 3=XX, 4=YY, 5=ZZ, 6=W. The
                    // type and diagram cases below use the same mapping, so one index always
                    // refers to one component.
                    case AttributeName.RELEASE_Value_0:
                        proxy.X = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_1:
                        proxy.Y = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_2:
                        proxy.Z = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_3:
                        proxy.XX = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_4:
                        proxy.YY = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_5:
                        proxy.ZZ = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.RELEASE_Value_6:
                        proxy.W = reader.GetFloat(dynamicAttr);
                        break;
                    // Release types are read with errHandler so that each of the seven component
                    // type values is checked against eReleaseType.
                    case AttributeName.RELEASE_Type_0:
                        proxy.X_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_1:
                        proxy.Y_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_2:
                        proxy.Z_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_3:
                        proxy.XX_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_4:
                        proxy.YY_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_5:
                        proxy.ZZ_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_Type_6:
                        proxy.W_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    // Diagrams are references to separately stored ElasticDiagram objects,
                    // resolved by reader.GetObject rather than read inline.
                    case AttributeName.RELEASE_ElasticDiagramID_0:
                        proxy.DiagramX = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_1:
                        proxy.DiagramY = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_2:
                        proxy.DiagramZ = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_3:
                        proxy.DiagramXX = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_4:
                        proxy.DiagramYY = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_5:
                        proxy.DiagramZZ = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.RELEASE_ElasticDiagramID_6:
                        proxy.DiagramW = reader.GetObject<ElasticDiagram>(dynamicAttr, errHandler);
                        break;
                    default:
                        // Release attributes without a dedicated case, such as identifiers shared
                        // with other objects, go to the common routine.
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // Builds the Release only after all fourteen value and type attributes and the seven
            // diagram attributes the schema lists have been applied.
            return proxy.Deserialize(errHandler);
        }


        /// <summary>
        /// Reads a support with the same seven-component layout as a release: values at indices 0
        /// to 6, and the DOF types that correspond to the release types. It has no elastic diagram
        /// references and adds a support type.
        /// </summary>
        private static Support DeserializeSupport(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Support.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.SUPPORT_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Type:
                        // The support type goes through SafeDeserializeEnumFromInt rather than
                        // reader.GetEnum, and no errHandler is passed for it. Any reporting for
                        // this value depends on that helper, not on this object's handler.
                        proxy.SupportType = SafeDeserializeEnumFromInt<eSupportType>(reader, dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_0:
                        proxy.X = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_1:
                        proxy.Y = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_2:
                        proxy.Z = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_3:
                        proxy.XX = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_4:
                        proxy.YY = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_5:
                        proxy.ZZ = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.SUPPORT_Value_6:
                        proxy.W = reader.GetFloat(dynamicAttr);
                        break;
                    // DOF indices use the same axis mapping as the values above, for example
                    // SUPPORT_DOF_5 sets ZZ_type. They are read as eReleaseType, the same enum
                    // releases use.
                    case AttributeName.SUPPORT_DOF_0:
                        proxy.X_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_1:
                        proxy.Y_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_2:
                        proxy.Z_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_3:
                        proxy.XX_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_4:
                        proxy.YY_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_5:
                        proxy.ZZ_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.SUPPORT_DOF_6:
                        proxy.W_type = reader.GetEnum<eReleaseType>(dynamicAttr, errHandler);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // Creates the Support from the proxy once every attribute has been applied.
            return proxy.Deserialize(errHandler);
        }

        /// <summary>
        /// Reads a link in the layout that the Pre_2_4_0 suffix refers to. Unlike the other methods
        /// here, unmatched attributes go to DeserializeLayeredCommonAttribs with the specific error
        /// handler, so layer-related common data is handled too.
        /// </summary>
        private static Link DeserializeLinkPre_2_4_0(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Link.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.LINK_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    case AttributeName.LINK_ReleaseID:
                        // The release is a reference to a separately stored Release object, which
                        // DeserializeCSRelease above reads.
                        proxy.Release = reader.GetObject<Release>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_LinkA:
                        // Both link ends are resolved as ModelObjectWithLayer, so any layered
                        // object type can be an end. The optional reference edges for each end are
                        // resolved separately below.
                        proxy.LinkA = reader.GetObject<ModelObjectWithLayer>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_LinkB:
                        proxy.LinkB = reader.GetObject<ModelObjectWithLayer>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_LinkARefEdge:
                        proxy.LinkARefEdge = reader.GetObject<IEdge>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_LinkBRefEdge:
                        proxy.LinkBRefEdge = reader.GetObject<IEdge>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_MatrixID:
                        // The schema's matrix attribute fills the proxy's LocalCoordSys, as a
                        // CoordinateSystem reference.
                        proxy.LocalCoordSys = reader.GetObject<CoordinateSystem>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LINK_LinkType:
                        // Every branch of the conditional returns ptype unchanged (1 gives 1, 0
                        // gives 0, anything else gives itself), so the result equals the stored
                        // integer. For example, 3 becomes (eLinkType)3, and a C# cast does not
                        // check that the value is a defined member.
                        int ptype = reader.GetInt32(dynamicAttr);
                        proxy.LinkType = (eLinkType)(ptype == 1 ? 1 : (ptype == 0 ? 0 : ptype));
                        break;
                    case AttributeName.LINK_Rotation:
                        // Rotation is read as a double and kept in degrees. DeserializeBeam
                        // converts its direction angle to radians, but this value is not
                        // converted.
                        proxy.RotationDeg = reader.GetDouble(dynamicAttr);
                        break;
                    case AttributeName.LINK_InterfacePos:
                        // The double is converted explicitly to UnitRatio. What that conversion
                        // accepts or limits is up to UnitRatio, not this method.
                        proxy.InterfacePosition = (UnitRatio)reader.GetDouble(dynamicAttr);
                        break;
                    default:
                        // The generic argument Link tells the layered common routine which object
                        // type these shared attributes belong to.
                        DeserializeLayeredCommonAttribs<Link>(reader, proxy, dynamicAttr, errHandler);
                        break;
                }
            }

            // Creates the Link only after both ends, edges and the release reference have been
            // read, so they are available together when it is built.
            return proxy.Deserialize(errHandler);
        }

        /// <summary>
        /// Reads a beam in the current layout. The finite element type is read directly as
        /// eFE_Type_7dofElem, and a reinforcement reference is included.
        /// DeserializeCSBeam_Pre_4_0_0 below reads neither the reinforcement nor this attribute.
        /// </summary>
        private static Beam DeserializeBeam(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Beam.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.STRUCTURAL_MEMBER_MatrixID:
                        // The schema's matrix attribute fills the member's coordinate system as a
                        // CoordinateSystem reference.
                        proxy.Matrix = reader.GetObject<CoordinateSystem>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_EdgeID:
                        proxy.Edge = reader.GetObject<IEdge>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_ReinforcementID:
                        proxy.Reinforcement = reader.GetObject<IReinforcement>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_SectionID:
                        proxy.Section = reader.GetObject<Section>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_ReleaseID_A:
                        // The A and B release attributes become ReleaseStart and ReleaseEnd, which
                        // are references to Release objects.
                        proxy.ReleaseStart = reader.GetObject<Release>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_ReleaseID_B:
                        proxy.ReleaseEnd = reader.GetObject<Release>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GroupID:
                        proxy.StructuralGroup = reader.GetObject<StructuralGroup>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_EccType:
                        proxy.EccType = reader.GetEnum<eEccType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_Y:
                        proxy.Eccentricity_Y = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_Z:
                        proxy.Eccentricity_Z = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_D:
                        // The stored angle is in degrees and the proxy holds radians. For example,
                        // a stored 90 becomes about 1.5708 (π/2) after MathUtil.DegToRad.
                        proxy.Direction_Rad = MathUtil.DegToRad(reader.GetFloat(dynamicAttr));
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Convergence:
                        // The Convergence attribute fills FiniteElementCount as a 32-bit integer.
                        proxy.FiniteElementCount = reader.GetInt32(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GeomImpV:
                        // GeomImpV and GeomImpW fill the bow imperfections about Y and Z
                        // respectively.
                        proxy.BowImperfectionY = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GeomImpW:
                        proxy.BowImperfectionZ = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_FE_Type:
                        // Read with errHandler so that a stored value can be reported against this
                        // object.
                        proxy.FiniteElementType = reader.GetEnum<eFE_Type_7dofElem>(dynamicAttr, errHandler);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // Creates the Beam from the proxy once every attribute has been applied.
            return proxy.Deserialize(errHandler);
        }

        /// <summary>
        /// Reads a beam in the older layout. It has no reinforcement case, so a reinforcement
        /// attribute, if present, reaches DeserializeCommonAttribs. The element type is derived
        /// from the Resistance attribute, which is mapped onto eFE_Type_7dofElem.
        /// </summary>
        private static Beam DeserializeCSBeam_Pre_4_0_0(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Beam.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.STRUCTURAL_MEMBER_MatrixID:
                        proxy.Matrix = reader.GetObject<CoordinateSystem>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_EdgeID:
                        proxy.Edge = reader.GetObject<IEdge>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_SectionID:
                        proxy.Section = reader.GetObject<Section>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_ReleaseID_A:
                        proxy.ReleaseStart = reader.GetObject<Release>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_ReleaseID_B:
                        proxy.ReleaseEnd = reader.GetObject<Release>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GroupID:
                        proxy.StructuralGroup = reader.GetObject<StructuralGroup>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_EccType:
                        proxy.EccType = reader.GetEnum<eEccType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_Y:
                        proxy.Eccentricity_Y = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_Z:
                        proxy.Eccentricity_Z = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Eccentricity_D:
                        // Same degree-to-radian conversion as DeserializeBeam, so both layouts
                        // store the direction angle in radians.
                        proxy.Direction_Rad = MathUtil.DegToRad(reader.GetFloat(dynamicAttr));
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Convergence:
                        proxy.FiniteElementCount = reader.GetInt32(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GeomImpV:
                        proxy.BowImperfectionY = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_GeomImpW:
                        proxy.BowImperfectionZ = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.STRUCTURAL_MEMBER_Resistance:
                        // Maps the older line element kind to the current type:
                        // Beam_column_warping gives FE_Type_7dofElem, Beam_column gives
                        // FE_Type_6dofElem and Tension_bar gives FE_Type_TensionBar. Any other
                        // value matches no case and leaves FiniteElementType at the proxy's
                        // default.
                        switch (reader.GetEnum<eLineFiniteElement>(dynamicAttr, errHandler))
                        {
                            case eLineFiniteElement.Beam_column_warping:
                                proxy.FiniteElementType = eFE_Type_7dofElem.FE_Type_7dofElem;
                                break;
                            case eLineFiniteElement.Beam_column:
                                proxy.FiniteElementType = eFE_Type_7dofElem.FE_Type_6dofElem;
                                break;
                            case eLineFiniteElement.Tension_bar:
                                proxy.FiniteElementType = eFE_Type_7dofElem.FE_Type_TensionBar;
                                break;
                        }
                        // Ends the outer case. The inner switch's break only leaves the inner
                        // switch.
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // The resulting Beam goes through the same proxy type as the current layout, so
            // callers get identical objects from either version.
            return proxy.Deserialize(errHandler);
        }

        /// <summary>
        /// Reads a load group into a LoadGroupData proxy, named with its full namespace, and
        /// returns the LoadGroup that the proxy builds. Enum fields are read with errHandler, and
        /// two of them pass an explicit default.
        /// </summary>
        private static LoadGroup DeserializeLoadGroup(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new ModelObjects.Load.LoadGroupData.DeserializationProxy();
            var errHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc dynamicAttr in schema.AttrDescList)
            {
                switch (dynamicAttr.AttributeName)
                {
                    case AttributeName.LOADGROUP_Name:
                        proxy.Name = reader.GetString(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_LoadGroupType:
                        proxy.LoadGroupType = reader.GetEnum<eLoadGroupType>(dynamicAttr, errHandler);
                        break;
                    // The four factors map to Factor0 to Factor3 by index, all read as floats.
                    case AttributeName.LOADGROUP_Factor_0:
                        proxy.Factor0 = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_Factor_1:
                        proxy.Factor1 = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_Factor_2:
                        proxy.Factor2 = reader.GetFloat(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_Factor_3:
                        proxy.Factor3 = reader.GetFloat(dynamicAttr);
                        break;
                    // The three combination and limit flags are plain booleans read without error
                    // handling.
                    case AttributeName.LOADGROUP_CombinableAccidental:
                        proxy.CombinableAccidental = reader.GetBool(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_CombinableCases:
                        proxy.CombinableCases = reader.GetBool(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_LiveLoadLimit:
                        proxy.LiveLoadLimit = reader.GetBool(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_FloodZone:
                        // FloodZone is stored as an eLoadGroupType, the same enum as
                        // LoadGroupType, but it passes LGType_Invalid as defaultValue while
                        // LoadGroupType relies on the reader's own default.
                        proxy.FloodZone = reader.GetEnum<eLoadGroupType>(dynamicAttr, errHandler, defaultValue: eLoadGroupType.LGType_Invalid);
                        break;
                    case AttributeName.LOADGROUP_EQ_Type:
                        proxy.EQ_Type = reader.GetEnum<eLG_EQType>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LOADGROUP_EQ_EffectID:
                        // The earthquake effect is resolved as a generic ModelObject, so the
                        // reference is not restricted to one concrete type.
                        proxy.EQ_Effect = reader.GetObject<ModelObject>(dynamicAttr, errHandler);
                        break;
                    case AttributeName.LOADGROUP_Fire_Expansion:
                        proxy.Fire_Expansion = reader.GetBool(dynamicAttr);
                        break;
                    case AttributeName.LOADGROUP_Fire_CombinationFacQ1:
                        // As with FloodZone, an explicit INVALID default is passed to GetEnum for
                        // this value.
                        proxy.FireCombinationFacQ1 = reader.GetEnum<eFireCombinationFacQ1>(dynamicAttr, errHandler, defaultValue: eFireCombinationFacQ1.INVALID);
                        break;
                    default:
                        // Load group attributes without a dedicated case go to the shared common
                        // routine like the other object types.
                        DeserializeCommonAttribs(reader, proxy, dynamicAttr);
                        break;
                }
            }

            // Must follow the loop. The proxy builds the load group from everything collected and
            // reports through the same specific handler.
            return proxy.Deserialize(errHandler);
        }




    }

}
