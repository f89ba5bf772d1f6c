/*
 * Rebuilds structural results, steel design results, mass definitions, section stiffeners and
 * support points from a CSDB reader, with one static method per type. Each method creates the
 * type's DeserializationProxy and wraps it, with the schema and the caller's BasicErrorHandler, in
 * a SpecificErrorHandler. It then walks the schema's attribute descriptors in list order. Each
 * known attribute name goes to a typed reader call that fills one proxy member, and every other
 * name goes to DeserializeCommonAttribs. Only after the loop does proxy.Deserialize turn the
 * filled proxy into the model object, using the same handler. References to other objects come
 * from reader.GetObject or GetObjectList, so several types built here point to one another, such
 * as point support results to support points and mass items to mass cases.
 */
namespace DalraVan.Serialization
{
    using NorroRex.Serialization.CSDBDeserialization;
    using DalraVan.Constants;
    using DalraVan.ModelObjects.Geometry;
    using DalraVan.ModelObjects.Load;
    using DalraVan.ModelObjects.Result;
    using DalraVan.ModelObjects.Sections;
    using DalraVan.ModelObjects.Structural;
    using DalraVan.Serialization.Desc;
    using DalraVan.Serialization.Diff.DynamicDesc;
    using DalraVan.Serialization.Errors;

    public partial class DBDeSerializer
    {
        #region Methods

        /// <summary>
        /// Builds a PointSupportResult from a support reference, a list of per-combination results
        /// and nine doubles XX through ZZ. Scalar cases assign while the list case appends. If an
        /// attribute repeats in the schema, a scalar keeps its later value, but list elements are
        /// added again. For example, a list attribute that delivers two elements and appears twice
        /// leaves four entries in LoadCombResults.
        /// </summary>
        private static PointSupportResult DeserializePointSupportResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new PointSupportResult.DeserializationProxy();
            // Created before the loop so that the object reads inside it and the final Deserialize
            // call all report against this proxy and schema, passing on to the outer handler.
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            // The descriptors drive the loop. An attribute that is absent from the schema is never
            // read, and its proxy member keeps whatever value the proxy was constructed with.
            foreach (AttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.Res_PointSupport_Support:
                        proxy.SupportPoint = reader.GetObject<SupportPoint>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.Res_PointSupport_LoadCombinationResults:
                        // The callback runs once for each element the reader delivers and appends
                        // in that order. Nothing here clears the list first.
                        reader.GetObjectList<PointSupportLoadCombResult>(attrDesc, element => proxy.LoadCombResults.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.Res_PointSupport_XX:
                        proxy.XX = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_XY:
                        proxy.XY = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_XZ:
                        proxy.XZ = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_YX:
                        proxy.YX = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_YY:
                        proxy.YY = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_YZ:
                        proxy.YZ = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_ZX:
                        proxy.ZX = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_ZY:
                        proxy.ZY = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointSupport_ZZ:
                        proxy.ZZ = reader.GetDouble(attrDesc);
                        break;
                    // Names not matched above, including any attributes shared across object
                    // types, go to the common handler with the same proxy.
                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            // The proxy becomes the result only after every descriptor has been visited, so
            // construction sees all members that were read, whatever their order in the schema.
            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds the result for one load combination. It holds two ReactionResult references,
        /// first order and second order, which use the same element type and are told apart only by
        /// attribute name. The load combination is read through the ILoadCombination interface
        /// rather than a concrete class.
        /// </summary>
        private static PointSupportLoadCombResult DeserializePointSupportLoadCombResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new PointSupportLoadCombResult.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (AttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.Res_PointSupportLoadCombResult_LoadComb:
                        proxy.LoadCombination = reader.GetObject<ILoadCombination>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.Res_PointSupportLoadCombResult_FirstOrder:
                        proxy.FirstOrder = reader.GetObject<ReactionResult>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.Res_PointSupportLoadCombResult_SecondOrder:
                        proxy.SecondOrder = reader.GetObject<ReactionResult>(attrDesc, specificErrorHandler);
                        break;
                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Reads six reaction components as doubles into a ReactionResult proxy: three forces Fx,
        /// Fy, Fz and three moments Mx, My, Mz. This is the type that PointSupportLoadCombResult
        /// reads for its first and second order values.
        /// </summary>
        private static ReactionResult DeserializePointReaction(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new ReactionResult.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (AttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.Res_PointReaction_Fx:
                        proxy.Fx = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointReaction_Fy:
                        proxy.Fy = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointReaction_Fz:
                        proxy.Fz = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointReaction_Mx:
                        proxy.Mx = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointReaction_My:
                        proxy.My = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.Res_PointReaction_Mz:
                        proxy.Mz = reader.GetDouble(attrDesc);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds a DesignSteelBeam from parallel per-entry lists: the load combinations, float
        /// lists for the R_ values and enum lists for the sign types and subforms. Each list is
        /// filled on its own from its own attribute by an appending callback. Its length therefore
        /// comes only from the stored data, and this method never compares lengths across lists.
        /// </summary>
        private static DesignSteelBeam DeserializeDesignSteel(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new DesignSteelBeam.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            // Declaring the loop variable as DynamicAttrDesc makes foreach cast each descriptor.
            // An entry of another type would throw InvalidCastException here before it reached the
            // switch.
            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.Des_Steel_Combination:
                        // Combinations here are read as the concrete LoadCombination type, while
                        // PointSupportLoadCombResult reads its combination through
                        // ILoadCombination.
                        reader.GetObjectList<LoadCombination>(attrDesc, element => proxy.Combination.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.Des_Steel_R_Sign:
                        reader.GetFloatList(attrDesc, element => proxy.R_Sign.Add(element));
                        break;
                    case AttributeName.Des_Steel_SignVer:
                        // The enum list readers take the specific error handler and an Unset value
                        // of their enum type as extra arguments. SignForm, SignPlForm and
                        // SignSLForm all pass SteelDesignSubform.Unset in the same way.
                        reader.GetEnumList<SteelDesignType>(attrDesc, element => proxy.SignVer.Add(element), specificErrorHandler, SteelDesignType.Unset);
                        break;
                    case AttributeName.Des_Steel_SignForm:
                        reader.GetEnumList<SteelDesignSubform>(attrDesc, element => proxy.SignForm.Add(element), specificErrorHandler, SteelDesignSubform.Unset);
                        break;
                    case AttributeName.Des_Steel_R_El:
                        reader.GetFloatList(attrDesc, element => proxy.R_El.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_N:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_N.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_My:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_My.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_Mz:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_Mz.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_Vy:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_Vy.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_Vz:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_Vz.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Pure_T:
                        reader.GetFloatList(attrDesc, element => proxy.R_Pure_T.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Plast:
                        reader.GetFloatList(attrDesc, element => proxy.R_Plast.Add(element));
                        break;
                    case AttributeName.Des_Steel_SignPlForm:
                        reader.GetEnumList<SteelDesignSubform>(attrDesc, element => proxy.SignPlForm.Add(element), specificErrorHandler, SteelDesignSubform.Unset);
                        break;
                    case AttributeName.Des_Steel_R_Cons:
                        reader.GetFloatList(attrDesc, element => proxy.R_Cons.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_ShearB:
                        reader.GetFloatList(attrDesc, element => proxy.R_ShearB.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_Stab:
                        reader.GetFloatList(attrDesc, element => proxy.R_Stab.Add(element));
                        break;
                    case AttributeName.Des_Steel_R_StableL:
                        reader.GetFloatList(attrDesc, element => proxy.R_StableL.Add(element));
                        break;
                    case AttributeName.Des_Steel_SignSLForm:
                        reader.GetEnumList<SteelDesignSubform>(attrDesc, element => proxy.SignSLForm.Add(element), specificErrorHandler, SteelDesignSubform.Unset);
                        break;
                    case AttributeName.Des_Steel_R_OSRM:
                        reader.GetFloatList(attrDesc, element => proxy.R_OSRM.Add(element));
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Reads three booleans that flag the global X, Y and Z axes. MassCase refers to two such
        /// objects, one for seismic and one for vibration.
        /// </summary>
        private static MassDirection DeserializeMassDirection(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassDirection.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.MASSDIRECTION_GlobalX:
                        proxy.GlobalX = reader.GetBool(attrDesc);
                        break;
                    case AttributeName.MASSDIRECTION_GlobalY:
                        proxy.GlobalY = reader.GetBool(attrDesc);
                        break;
                    case AttributeName.MASSDIRECTION_GlobalZ:
                        proxy.GlobalZ = reader.GetBool(attrDesc);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds a MassCase that points to its MassGroup and to two separate MassDirection
        /// objects, and also reads its name and a style. The seismic and vibration directions use
        /// the same type and differ only by attribute name. Swapping the two case labels would
        /// therefore swap the directions without any error.
        /// </summary>
        private static MassCase DeserializeMassCase(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassCase.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.MASSCASE_MassGroupID:
                        proxy.MassGroup = reader.GetObject<MassGroup>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.MASSCASE_Seismic_MassDirectionID:
                        proxy.SeismicMassDirection = reader.GetObject<MassDirection>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.MASSCASE_Vibration_MassDirectionID:
                        proxy.VibrationMassDirection = reader.GetObject<MassDirection>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.MASSCASE_Name:
                        proxy.Name = reader.GetString(attrDesc);
                        break;
                    case AttributeName.StyleID:
                        proxy.Style = reader.GetObject<DalraVan.ModelObjects.General.Style>(attrDesc, specificErrorHandler);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Reads only the name of a MassCombination. The link to its entries runs the other way:
        /// each MassCombItem holds a reference to its combination and to a mass case.
        /// </summary>
        private static MassCombination DeserializeMassCombination(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassCombination.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.MASSCOMBINATION_Name:
                        proxy.Name = reader.GetString(attrDesc);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds one entry of a mass combination: the mass case read as IMassCase, the
        /// MassCombination it belongs to, and a float Modifier.
        /// </summary>
        private static MassCombItem DeserializeMassCombItem(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassCombItem.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.MASSCOMBITEM_MassCaseID:
                        proxy.MassCase = reader.GetObject<IMassCase>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.MASSCOMBITEM_MassCombID:
                        proxy.MassCombination = reader.GetObject<MassCombination>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.MASSCOMBITEM_Modifier:
                        proxy.Modifier = reader.GetFloat(attrDesc);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Reads a MassGroup's name and its MassGroupType enum. GetEnum receives null as its last
        /// argument here, whereas the steel design enum lists pass an Unset value.
        /// </summary>
        private static MassGroup DeserializeMassGroup(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassGroup.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.MASSGROUP_Name:
                        proxy.Name = reader.GetString(attrDesc);
                        break;
                    case AttributeName.MASSGROUP_MassGroupType:
                        proxy.MassGroupType = reader.GetEnum<MassGroupType>(attrDesc, specificErrorHandler, null);
                        break;

                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds a stiffener for a section draft from its SecDraft_Section, a DesignStiffenerType
        /// and two plate segment lists read through IDesignPlateSegment. It also reads the
        /// supported and web plates as SecDraft_PlateSegment, a float Hw and four doubles. Unlike
        /// the other methods here it is public, so code outside DBDeSerializer can call it.
        /// </summary>
        public static SecDraft_DesignStiffener DeserializeSecDraftDesignStiffener(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SecDraft_DesignStiffener.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_SecDraftID:
                        proxy.SecDraft = reader.GetObject<SecDraft_Section>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_Type:
                        proxy.Type = reader.GetEnum<DesignStiffenerType>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs1:
                        // PlateSegments1 and PlateSegments2 come from separate attributes with the
                        // same element type. Within each list, the order is the order in which the
                        // reader returns elements.
                        reader.GetObjectList<IDesignPlateSegment>(attrDesc, element => proxy.PlateSegments1.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs2:
                        reader.GetObjectList<IDesignPlateSegment>(attrDesc, element => proxy.PlateSegments2.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_SupportedPlateID:
                        proxy.SupportedPlate = reader.GetObject<SecDraft_PlateSegment>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_WebPlateSegmentID:
                        proxy.WebPlate = reader.GetObject<SecDraft_PlateSegment>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_Hw:
                        proxy.Hw = reader.GetFloat(attrDesc);
                        break;
                    // The AutoCalculate attribute is read as a TredMethod enum and stored in the
                    // proxy's TredMethod member.
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_AutoCalculate:
                        proxy.TredMethod = reader.GetEnum<TredMethod>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_SigmaCr_N:
                        proxy.SigmaCr_N = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_SigmaCr_M:
                        proxy.SigmaCr_M = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_K_N:
                        proxy.K_N = reader.GetDouble(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_DESIGN_STIFFENER_K_M:
                        proxy.K_M = reader.GetDouble(attrDesc);
                        break;
                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            return proxy.Deserialize(specificErrorHandler);
        }
        /// <summary>
        /// Builds a SupportPoint from its name, local coordinate system and support, plus the node,
        /// edge and structural object it relates to. It also reads an eccentricity type with Y and
        /// Z offsets, and a direction type. Point, Edge and StructuralObject are each set whenever
        /// their attribute is present, and the method prefers none of them over another.
        /// </summary>
        private static SupportPoint DeserializeSupportPoint(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SupportPoint.DeserializationProxy();
            SpecificErrorHandler specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (DynamicAttrDesc attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SUPPORT_POINT_Name:
                        proxy.Name = (reader.GetString(attrDesc));
                        break;
                    case AttributeName.SUPPORT_POINT_MatrixID:
                        proxy.LocalCoordinateSystem = (reader.GetObject<CoordinateSystem>(attrDesc, specificErrorHandler));
                        break;
                    case AttributeName.SUPPORT_POINT_SupportID:
                        proxy.Support = (reader.GetObject<Support>(attrDesc, specificErrorHandler));
                        break;
                    case AttributeName.SUPPORT_POINT_PointID:
                        proxy.Point = (reader.GetObject<Node>(attrDesc, specificErrorHandler));
                        break;
                    case AttributeName.SUPPORT_POINT_EdgeID:
                        proxy.Edge = (reader.GetObject<IEdge>(attrDesc, specificErrorHandler));
                        break;
                    case AttributeName.SUPPORT_POINT_StructuralID:
                        proxy.StructuralObject = (reader.GetObject<IStructuralObject>(attrDesc, specificErrorHandler));
                        break;
                    case AttributeName.SUPPORT_POINT_EccType:
                        proxy.EccType = (reader.GetEnum<eEccType>(attrDesc, specificErrorHandler, null));
                        break;
                    case AttributeName.SUPPORT_POINT_EccY:
                        proxy.EccY = (reader.GetDouble(attrDesc));
                        break;
                    case AttributeName.SUPPORT_POINT_EccZ:
                        proxy.EccZ = (reader.GetDouble(attrDesc));
                        break;
                    case AttributeName.SUPPORT_POINT_DirType:
                        proxy.DirectionType = (reader.GetEnum<eDirectionType>(attrDesc, specificErrorHandler, null));
                        break;
                    default: DeserializeCommonAttribs(reader, proxy, attrDesc); break;
                }
            }

            // EccY and EccZ are stored as read, whatever EccType is, and this method applies no
            // link between them.
            return proxy.Deserialize(specificErrorHandler);
        }

        #endregion Methods
    }
}
