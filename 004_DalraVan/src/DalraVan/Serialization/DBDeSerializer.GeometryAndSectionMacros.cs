/*
 * Each method rebuilds one stored record into a geometry or section model object (polygon, line,
 * arc, section macro, plate segment, stiffeners, steel design parameters). Every method follows
 * the same steps. It creates the type's proxy and wraps the caller's error handler in a
 * SpecificErrorHandler bound to that proxy and schema. It then walks schema.AttrDescList in order,
 * reading each recognised attribute through ICSDBReader into a proxy member, and finally calls
 * proxy.Deserialize to produce the finished object. Attributes the switch does not name go to a
 * shared common-attribute reader: the layered variant for geometry, the plain one for section
 * types.
 */
using NorroRex.ModelObjects.Sections;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Sections;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Errors;
using System;

namespace DalraVan.Serialization
{
    public partial class DBDeSerializer
    {
        /// <summary>
        /// Reads a polygon's type, local coordinate system, edge list and hole list into a
        /// CSPolygonProxy, then builds the Polygon from it.
        /// </summary>
        public static Polygon DeserializeCSPolygon(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            // The proxy collects values while the record is being read, so the switch can assign
            // them in whatever order the schema lists them.
            var proxy = new Polygon.CSPolygonProxy();
            // One handler instance is shared by every reader call below and by the final
            // Deserialize, so any error raised is tied to this proxy and schema.
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            // The schema drives the loop, so only attributes it lists are read. A member whose
            // attribute is absent keeps whatever value the proxy starts with.
            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.POLYGON_Type:
                        // A plain cast from int to an enum does not check that the number is a
                        // defined member, so an unexpected stored value passes through unreported.
                        // This differs from the GetEnum calls elsewhere in this class, which
                        // receive the error handler.
                        proxy.Polygon_Type = (POLYGON_type)reader.GetInt32(attrDesc);
                        break;
                    case AttributeName.POLYGON_MatrixID:
                        // The coordinate system is a referenced object that the reader returns,
                        // not one built here; lookup problems go to specificErrorHandler.
                        proxy.LocalCoordSys = reader.GetObject<CoordinateSystem>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.POLYGON_LinesID:
                        // Each edge the reader yields is appended to proxy.Edges, so the stored
                        // order of the edge list becomes the order in the proxy.
                        reader.GetObjectList<IEdge>(attrDesc, element => proxy.Edges.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.POLYGON_HolesID:
                        // Holes are read as Polygon references and appended in stored order, the
                        // same way as the edges.
                        reader.GetObjectList<Polygon>(attrDesc, element => proxy.Holes.Add(element), specificErrorHandler);
                        break;

                    default:
                        // The generic parameter tells the layered common reader which model type
                        // the attribute belongs to. Every attribute not matched above ends up
                        // here.
                        DeserializeLayeredCommonAttribs<Polygon>(reader, proxy, attrDesc, specificErrorHandler);
                        break;
                }
            }

            // Building the real object is left until every schema attribute has been read, so the
            // proxy sees the full set of values at once.
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a straight segment's two end nodes and its coordinate system into a CSLineProxy
        /// and builds the Line from them.
        /// </summary>
        public static Line DeserializeCSLine(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Line.CSLineProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.LINE_A:
                        // LINE_A is stored as Start and LINE_B as End, so swapping these two cases
                        // would reverse the line's direction.
                        proxy.Start = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.LINE_B:
                        proxy.End = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.LINE_MatrixID:
                        // Unlike the polygon and arc proxies, the line proxy's coordinate system
                        // member is named CSCoordinateSystem.
                        proxy.CSCoordinateSystem = reader.GetObject<CoordinateSystem>(attrDesc, specificErrorHandler);
                        break;

                    default:
                        // Shares the layered common-attribute path with Polygon and Arc, typed as
                        // Line.
                        DeserializeLayeredCommonAttribs<Line>(reader, proxy, attrDesc, specificErrorHandler);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a circular arc's start, end and centre nodes, coordinate system and turning
        /// direction into a CSArcProxy, then builds the Arc from them.
        /// </summary>
        public static Arc DeserializeCSArc(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Arc.CSArcProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.CIRCLEARC_A:
                        proxy.Start = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.CIRCLEARC_B:
                        proxy.End = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.CIRCLEARC_C:
                        // CIRCLEARC_C is the third node and is stored as Origo, separate from the
                        // two end points read above.
                        proxy.Origo = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.CIRCLEARC_MatrixID:
                        proxy.LocalCoordsys = reader.GetObject<CoordinateSystem>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.CIRCLEARC_Clockwise:
                        // Clockwise is the only boolean read in this class. An arc through the
                        // same three nodes follows a different path depending on this flag, so it
                        // must reach the proxy along with the nodes.
                        proxy.Clockwise = reader.GetBool(attrDesc);
                        break;

                    default:
                        DeserializeLayeredCommonAttribs<Arc>(reader, proxy, attrDesc, specificErrorHandler);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a section macro from records whose section and macro-code attributes use the
        /// SECTIONMACRO_ names. It fills the same SectionMacroProxy as DeserializeSectionMacro
        /// below.
        /// </summary>
        public static SectionMacro DeserializeSectionMacro_Pre_6_0_0(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SectionMacro.SectionMacroProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECTIONMACRO_Data:
                        // The float list is appended element by element into SectionMacroData,
                        // keeping stored order. The order matters because these values are
                        // positional and carry no names of their own.
                        reader.GetFloatList(attrDesc, element => proxy.SectionMacroData.Add(element));
                        break;
                    case AttributeName.SECTIONMACRO_Macro:
                        // The macro code is read as a raw integer and cast, so an undefined number
                        // becomes an undefined SectionMacroCode without passing through the error
                        // handler.
                        proxy.SecMacroCode = (SectionMacroCode)reader.GetInt32(attrDesc);
                        break;
                    case AttributeName.SECTIONMACRO_SectionID:
                        proxy.Section = reader.GetObject<Section>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECTIONMACRO_StiffenerIDs:
                        reader.GetObjectList<SecDraft_Stiffener>(attrDesc, element => proxy.Stiffeners.Add(element), specificErrorHandler);
                        break;

                    default:
                        // Section types use the plain common reader, which takes no error handler
                        // and no type parameter, unlike the layered one used for geometry.
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Same result as DeserializeSectionMacro_Pre_6_0_0. Here the section reference and macro
        /// code come from SECTION_COMMON_ attributes, while data and stiffeners still use the
        /// SECTIONMACRO_ names.
        /// </summary>
        public static SectionMacro DeserializeSectionMacro(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SectionMacro.SectionMacroProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    // Same proxy member as SECTIONMACRO_SectionID in the other section macro
                    // reader. Only the attribute name that feeds it differs.
                    case AttributeName.SECTION_COMMON_SectionID:
                        proxy.Section = reader.GetObject<Section>(attrDesc, specificErrorHandler);
                        break;
                    // The raw integer cast is kept, so stored codes map to SectionMacroCode
                    // exactly as in the other section macro reader.
                    case AttributeName.SECTION_COMMON_MacroCode:
                        proxy.SecMacroCode = (SectionMacroCode)reader.GetInt32(attrDesc);
                        break;
                    case AttributeName.SECTIONMACRO_Data:
                        reader.GetFloatList(attrDesc, element => proxy.SectionMacroData.Add(element));
                        break;
                    case AttributeName.SECTIONMACRO_StiffenerIDs:
                        reader.GetObjectList<SecDraft_Stiffener>(attrDesc, element => proxy.Stiffeners.Add(element), specificErrorHandler);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads one plate segment of a drafted section: its edge reference, thickness,
        /// eccentricity and buckling types.
        /// </summary>
        public static SecDraft_PlateSegment DeserializeSecDraftPlateSegment(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SecDraft_PlateSegment.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECDRAFT_PLATESEGMENT_EdgeID:
                        proxy.Edge = reader.GetObject<IEdge>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_PLATESEGMENT_Thickness:
                        proxy.Thickness = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_PLATESEGMENT_Eccentricity:
                        // Enums here are read with GetEnum and the error handler, unlike the
                        // integer casts above. The last argument is passed as null for this
                        // attribute.
                        proxy.Eccentricity = reader.GetEnum<Constants.PlateEccentricity>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_PLATESEGMENT_BucklingTypes:
                        // Each decoded buckling type is appended to proxy.BucklingTypes, so a
                        // segment can carry several, or none if the stored list is empty.
                        reader.GetEnumList<Constants.PlateBucklingType>(attrDesc, element => proxy.BucklingTypes.Add(element), specificErrorHandler, null);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a stiffener placed partway along a plate segment: its name, owning segment,
        /// position, side, type and cross-section dimensions.
        /// </summary>
        public static SecDraft_IntermediateStiffener DeserializeSecDraftIntermediateStiffener(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SecDraft_IntermediateStiffener.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Name:
                        proxy.Name = reader.GetString(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_PlateSegmentID:
                        proxy.PlateSegment = reader.GetObject<SecDraft_PlateSegment>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_DistanceFromEnd:
                        // DistanceFrom selects the eEnd value that the Distance read just below is
                        // measured from. The two values are set independently, so a record may
                        // supply either one without the other.
                        proxy.DistanceFrom = reader.GetEnum<Constants.eEnd>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Distance:
                        proxy.Distance = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_PlateSide:
                        proxy.PlateSide = reader.GetEnum<Constants.PlateSide>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Type:
                        proxy.Type = reader.GetEnum<Constants.IntermediateStiffnerType>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Diameter:
                        proxy.Diameter = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Length1:
                        proxy.Length1 = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Length2:
                        proxy.Length2 = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Height:
                        // Diameter, Length1, Length2, Height, Alpha and Radius are each read as
                        // single floats. Which of them apply depends on the stiffener type, but
                        // nothing in this method checks that.
                        proxy.Height = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Alpha:
                        proxy.Alpha = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_Radius:
                        proxy.Radius = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_INTERMEDIATE_STIFFENER_BucklingType:
                        proxy.BucklingType = reader.GetEnum<Constants.PlateBucklingType>(attrDesc, specificErrorHandler, null);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a stiffener at a node of a plate segment: its name, segment, node, buckling type
        /// and stiffener type. Angle, radius and length arrive as lists.
        /// </summary>
        public static SecDraft_EdgeStiffener DeserializeSecDraftEdgeStiffener(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SecDraft_EdgeStiffener.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_Name:
                        proxy.Name = reader.GetString(attrDesc);
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_PlateSegmentID:
                        proxy.PlateSegment = reader.GetObject<SecDraft_PlateSegment>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_NodeID:
                        proxy.Node = reader.GetObject<Node>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_BucklingType:
                        proxy.BucklingType = reader.GetEnum<Constants.PlateBucklingType>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_Type:
                        proxy.Type = reader.GetEnum<Constants.EdgeStiffnerType>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_Angle:
                        // Angle, Radius and Length each go into their own proxy list. This method
                        // does not compare their element counts, so any relation between the three
                        // lists is left to proxy.Deserialize.
                        reader.GetFloatList(attrDesc, element => proxy.AngleDeg.Add(element));
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_Radius:
                        reader.GetFloatList(attrDesc, element => proxy.Radius.Add(element));
                        break;
                    case AttributeName.SECDRAFT_EDGE_STIFFENER_Length:
                        reader.GetFloatList(attrDesc, element => proxy.Length.Add(element));
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads steel design settings for a section: design codes, buckling curves per axis,
        /// calculation and shape enums, plate segment groups and several numeric parameters.
        /// </summary>
        public static SectionDesignParam_Steel DeserializeSectionDesignParam_Steel(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SectionDesignParam_Steel.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attrDesc in schema.AttrDescList)
            {
                switch (attrDesc.AttributeName)
                {
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_SectionID:
                        proxy.Section = reader.GetObject<Section>(attrDesc, specificErrorHandler);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_DesignCode_Strength:
                        proxy.DesignCode_Strength = reader.GetEnum<Constants.DesignCode>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_DesignCode_GlobalBuckling:
                        proxy.DesignCode_GlobalBuckling = reader.GetEnum<Constants.DesignCode>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_DesignCode_LocalBuckling:
                        proxy.DesignCode_LocalBuckling = reader.GetEnum<Constants.DesignCode>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BucklingCurveX:
                        // BucklingCurveX and BucklingCurveLTB_Purlin pass BucklingCurve.UNSET as
                        // the last GetEnum argument, while the Y, Z and LTB curves pass null.
                        proxy.BucklingCurveX = reader.GetEnum<Constants.BucklingCurve>(attrDesc, specificErrorHandler, Constants.BucklingCurve.UNSET);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BucklingCurveY:
                        proxy.BucklingCurveY = reader.GetEnum<Constants.BucklingCurve>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BucklingCurveZ:
                        proxy.BucklingCurveZ = reader.GetEnum<Constants.BucklingCurve>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BucklingCurveLTB:
                        proxy.BucklingCurveLTB = reader.GetEnum<Constants.BucklingCurve>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BucklingCurveLTB_Purlin:
                        proxy.BucklingCurveLTB_Purlin = reader.GetEnum<Constants.BucklingCurve>(attrDesc, specificErrorHandler, Constants.BucklingCurve.UNSET);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_LTB_CalcMode:
                        proxy.LTB_CalcMode = reader.GetEnum<Constants.eLTB_CalcMode>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_SectionType:
                        proxy.SectionType = reader.GetEnum<Constants.SectionGeometryClosedness>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_SectionShape:
                        proxy.SectionShape = reader.GetEnum<Constants.eSectionShape>(attrDesc, specificErrorHandler, null);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_ShapingMethod:
                        // ShapingMethod passes eShapingMethod.INVALID as the last GetEnum
                        // argument, as does ThicknessToleranceType further down.
                        proxy.ShapingMethod = reader.GetEnum<Constants.eShapingMethod>(attrDesc, specificErrorHandler, Constants.eShapingMethod.INVALID);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_ShearBucklingY_PlateSegmentIDs:
                        // The four plate segment groups (shear Y, shear Z, top flange, bottom
                        // flange) are read the same way, each appending references to its own
                        // list. The same segment may therefore appear in more than one group.
                        reader.GetObjectList<SecDraft_PlateSegment>(attrDesc, element => proxy.ShearY_PlateSegmentIDs.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_ShearBucklingZ_PlateSegmentIDs:
                        reader.GetObjectList<SecDraft_PlateSegment>(attrDesc, element => proxy.ShearZ_PlateSegmentIDs.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_TopFlangePlateIDs:
                        reader.GetObjectList<SecDraft_PlateSegment>(attrDesc, element => proxy.TopFlangePlateIDs.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_BottomFlangePlateIDs:
                        reader.GetObjectList<SecDraft_PlateSegment>(attrDesc, element => proxy.BottomFlangePlateIDs.Add(element), specificErrorHandler);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_Hd:
                        proxy.Hd = reader.GetFloat(attrDesc);
                        break;
                    // Both thickness tolerance attributes use SECTIONDESIGNPARAM_ names without
                    // the STEEL_ part. The switch must match those names exactly, or the values
                    // fall through to the common reader.
                    case AttributeName.SECTIONDESIGNPARAM_ThicknessTolerance_Value:
                        proxy.ThicknessToleranceValue = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_STEEL_NumberOf90DegFoldings:
                        // The folding count is read with GetFloat and stored as read in
                        // NumberOf90DegreeFoldings.
                        proxy.NumberOf90DegreeFoldings = reader.GetFloat(attrDesc);
                        break;
                    case AttributeName.SECTIONDESIGNPARAM_ThicknessTolerance_Enum:
                        // The tolerance type is a separate attribute from the tolerance value read
                        // above, and the two are set independently. A schema listing only one
                        // leaves the other at the proxy's initial value.
                        proxy.ThicknessToleranceType = reader.GetEnum<Constants.eThicknessToleranceType>(attrDesc, specificErrorHandler, Constants.eThicknessToleranceType.INVALID);
                        break;

                    default:
                        // Any attribute this switch does not name, including ones only present in
                        // other record layouts, goes to the common reader.
                        DeserializeCommonAttribs(reader, proxy, attrDesc);
                        break;
                }
            }
            // As in every method here, the object is built only after the whole schema has been
            // read, using the same handler that collected the errors from the reads.
            return proxy.Deserialize(specificErrorHandler);
        }
    }
}
