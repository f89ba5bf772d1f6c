/*
 * Rebuilds model objects from a CSDB reader, one method per object kind, all following the same
 * pattern. A method creates the type's proxy and wraps the caller's error handler in a
 * SpecificErrorHandler bound to that proxy and schema. It then walks the schema's attribute
 * descriptors in their stored order and copies each recognised value into a proxy property; any
 * attribute no case names goes to a shared common-attribute routine. Only after the loop does
 * proxy.Deserialize(eH) build the real object, so references and lists gathered earlier are all
 * available to it. A closing helper reads an integer and accepts it only as a defined enum member.
 */
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.CsMath;
using DalraVan.Constants;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Errors;
using System;
using System.Reflection;
using DalraVan.ModelObjects.Load;
using DalraVan.Util.Other; // For ReflectionUtil

namespace DalraVan.Serialization
{
    public partial class DBDeSerializer
    {
        /// <summary>
        /// Reads a rigid body's name and its edge list; every other attribute goes to the common
        /// handler before the proxy builds the object.
        /// </summary>
        private static ModelObjects.Structural.RigidBody DeserializeRigidBody(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            // The proxy collects values while attributes arrive in any order, so the real
            // RigidBody is never seen half-filled.
            var proxy = new RigidBody.DeserializationProxy();
            // The same eH goes to every object or enum read and to the final Deserialize, so all
            // problems are reported against this proxy and schema.
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            // The loop is driven by the stored schema, not by the proxy, so a property whose
            // attribute is absent from the schema keeps the value the proxy starts with.
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.STRUCTURAL_RIGIDBODY_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.STRUCTURAL_RIGIDBODY_Items:
                        // GetObjectList calls the lambda once per resolved edge, so Items is
                        // appended in stored order rather than replaced.
                        reader.GetObjectList<IEdge>(attr, element => proxy.Items.Add(element), eH);
                        break;
                    default:
                        // Anything not specific to rigid bodies is treated as a common attribute
                        // shared by all model objects.
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }

            // The finished object comes only from the proxy, which receives eH so it can report
            // what it could not resolve.
            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a section draft: its owning section, its polygons, steel materials and plate
        /// segments, its type and its drawing origin.
        /// </summary>
        public static SecDraft_Section DeserializeSecDraft_Section(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SecDraft_Section.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    // Writing default first changes nothing, because C# picks default only when no
                    // case label matches.
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                    case AttributeName.SECDRAFT_SECTION_SectionID:
                        // Object references are resolved through the reader with eH, unlike plain
                        // strings and doubles, which are read without it.
                        proxy.Section = reader.GetObject<Section>(attr, eH);
                        break;
                    case AttributeName.SECDRAFT_SECTION_PolygonIDs:
                        // Polygons, materials and plate segments arrive as lists, each element
                        // added through a callback in stored order.
                        reader.GetObjectList<Polygon>(attr, element => proxy.Polygons.Add(element), eH);
                        break;
                    case AttributeName.SECDRAFT_SECTION_MaterialIDs:
                        reader.GetObjectList<ISteel>(attr, element => proxy.Materials.Add(element), eH);
                        break;
                    case AttributeName.SECDRAFT_SECTION_PlateSegmentIDs:
                        reader.GetObjectList<SecDraft_PlateSegment>(attr, element => proxy.PlateSegments.Add(element), eH);
                        break;
                    case AttributeName.SECDRAFT_SECTION_Type:
                        // Enum reads take eH, so an unusable stored value is reported against this
                        // section draft.
                        proxy.Type = reader.GetEnum<SecDraft_SectionType>(attr, eH);
                        break;
                    case AttributeName.SECDRAFT_SECTION_DrawingOrigo_X:
                        // The origin is read as two separate doubles, one for each axis.
                        proxy.DrawingOrigo_X = reader.GetDouble(attr);
                        break;
                    case AttributeName.SECDRAFT_SECTION_DrawingOrigo_Y:
                        proxy.DrawingOrigo_Y = reader.GetDouble(attr);
                        break;
                }
            }
            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a cross-section from its text fields, its section type and the material it was
        /// created with.
        /// </summary>
        public static ModelObjects.Sections.Section DeserializeCSSection(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new ModelObjects.Sections.Section.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                    case AttributeName.SECTION_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_GroupName:
                        proxy.GroupName = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_Type:
                        // The stored type lands in SecType, not in a property named Type.
                        proxy.SecType = reader.GetEnum<SectionType>(attr, eH);
                        break;
                    case AttributeName.SECTION_SubType:
                        proxy.SubType = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_Desc:
                        proxy.Desc = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_Comment:
                        proxy.Comment = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_Origin:
                        proxy.Origin = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_Parameters:
                        proxy.Parameters = reader.GetString(attr);
                        break;
                    case AttributeName.SECTION_ExportName:
                        proxy.ExportName = reader.GetString(attr);
                        break;
                    // Only the creation material is kept on the proxy.
                    case AttributeName.SECTION_MaterialID_For_Create:
                        var mat = reader.GetObject<IMaterial>(attr, eH);
                        proxy.Material = mat;
                        break;
                    case AttributeName.SECTION_MaterialID_For_Property:
                        // Handling this attribute here keeps it out of the default branch, so it
                        // is never passed to DeserializeCommonAttribs, and the result is
                        // discarded.
                        var dum = reader.GetObject<IMaterial>(attr, eH); // attr ID is consumed, but not used
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a rolled connection from a radius, one web plate segment and a list of flange
        /// plate segments.
        /// </summary>
        public static RolledConnection DeserializeRolledConnection(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new RolledConnection.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.SECDRAFT_ROLLED_CONNECTION_Radius:
                        proxy.Radius = reader.GetDouble(attr);
                        break;
                    case AttributeName.SECDRAFT_ROLLED_CONNECTION_WebPlateSegmentID:
                        // The web is a single segment reference, while the flanges that follow are
                        // appended one by one.
                        proxy.Web = reader.GetObject<SecDraft_PlateSegment>(attr, eH);
                        break;
                    case AttributeName.SECDRAFT_ROLLED_CONNECTION_FlangePlateSegmentIDs:
                        reader.GetObjectList<SecDraft_PlateSegment>(attr, element => proxy.Flanges.Add(element), eH);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a section item; unlike the other methods, it uses SectionItemProxy rather than
        /// a DeserializationProxy.
        /// </summary>
        public static SectionItem DeserializeSectionItem(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SectionItem.SectionItemProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                    case AttributeName.SECTIONITEM_SectionID:
                        // SectionBackRef holds the section this item points back to, resolved as
                        // an object reference with eH.
                        proxy.SectionBackRef = reader.GetObject<ModelObjects.Sections.Section>(attr, eH);
                        break;
                    case AttributeName.SECTIONITEM_PolygonID:
                        proxy.Polygon = reader.GetObject<Polygon>(attr, eH);
                        break;
                    case AttributeName.SECTIONITEM_MaterialID:
                        // Each item carries its own material reference alongside its polygon.
                        proxy.Material = reader.GetObject<IMaterial>(attr, eH);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a document picture: a name, pixel and millimetre sizes as Int32 values, and the
        /// image data.
        /// </summary>
        public static DocPicture DeserializeDocPicture(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new DocPicture.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                    case AttributeName.DOC_PICTURE_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.DOC_PICTURE_WidthPix:
                        // Width and height are each stored twice, once in pixels and once in
                        // millimetres, and are read independently, with no check that they agree.
                        proxy.WidthPixels = reader.GetInt32(attr);
                        break;
                    case AttributeName.DOC_PICTURE_WidthMM:
                        proxy.WidthMM = reader.GetInt32(attr);
                        break;
                    case AttributeName.DOC_PICTURE_HeightPix:
                        proxy.HeightPixels = reader.GetInt32(attr);
                        break;
                    case AttributeName.DOC_PICTURE_HeightMM:
                        proxy.HeightMM = reader.GetInt32(attr);
                        break;
                    case AttributeName.DOC_PICTURE_Data:
                        // The image is read with GetImage and without eH.
                        proxy.Image = reader.GetImage(attr);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a link between two layered model objects, with optional reference edges, a
        /// local coordinate system, a release, a type, a rotation and an interface position.
        /// </summary>
        static Link DeserializeLink(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Link.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    default:
                        // Unlike the other methods, leftover attributes go to the layered variant,
                        // which is typed to Link and also receives eH.
                        DeserializeLayeredCommonAttribs<Link>(reader, proxy, attr, eH);
                        break;
                    case AttributeName.LINK_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.LINK_ReleaseID:
                        proxy.Release = reader.GetObject<Release>(attr, eH);
                        break;
                    case AttributeName.LINK_LinkA:
                        // Both ends are read as ModelObjectWithLayer references, so either side
                        // can be any layered object.
                        proxy.LinkA = reader.GetObject<ModelObjectWithLayer>(attr, eH);
                        break;
                    case AttributeName.LINK_LinkB:
                        proxy.LinkB = reader.GetObject<ModelObjectWithLayer>(attr, eH);
                        break;
                    case AttributeName.LINK_LinkARefEdge:
                        // Each end can carry its own reference edge, read separately from the
                        // linked object itself.
                        proxy.LinkARefEdge = reader.GetObject<IEdge>(attr, eH);
                        break;
                    case AttributeName.LINK_LinkBRefEdge:
                        proxy.LinkBRefEdge = reader.GetObject<IEdge>(attr, eH);
                        break;
                    case AttributeName.LINK_MatrixID:
                        // The matrix attribute is read as a CoordinateSystem and stored as the
                        // link's local coordinate system.
                        proxy.LocalCoordSys = reader.GetObject<CoordinateSystem>(attr, eH);
                        break;
                    case AttributeName.LINK_LinkType:
                        proxy.LinkType = reader.GetEnum<eLinkType>(attr, eH);
                        break;
                    case AttributeName.LINK_Rotation:
                        // The rotation is stored as read, with no unit conversion at this point.
                        proxy.RotationDeg = reader.GetDouble(attr);
                        break;
                    case AttributeName.LINK_InterfacePos:
                        // The raw double passes through UnitRatio's explicit conversion before
                        // assignment, so any checks on the value happen in that conversion.
                        proxy.InterfacePosition = (UnitRatio)reader.GetDouble(attr);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds an elastic diagram from its name, three enum settings and four lists of
        /// doubles, covering effect and deformation on the positive and negative sides.
        /// </summary>
        static ElasticDiagram DeserializeElasticDiagram(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new ElasticDiagram.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.ELASTICDIAGRAM_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.ELASTICDIAGRAM_Type:
                        // Type, shape and initial value are three separate enums, each read with
                        // eH.
                        proxy.Type = reader.GetEnum<ElasticDiagram_Type>(attr, eH);
                        break;
                    case AttributeName.ELASTICDIAGRAM_Shape:
                        proxy.Shape = reader.GetEnum<ElasticDiagram_Shape>(attr, eH);
                        break;
                    case AttributeName.ELASTICDIAGRAM_InitialValue:
                        proxy.InitialValue = reader.GetEnum<ElasticDiagram_InitialValue>(attr, eH);
                        break;
                    case AttributeName.ELASTICDIAGRAM_Pos_Effect:
                        // GetDoubleList calls the lambda for each stored double, so each list is
                        // appended in stored order; this method does not check that an effect list
                        // and its deformation list have the same length.
                        reader.GetDoubleList(attr, element => proxy.Pos_Effect.Add(element));
                        break;
                    case AttributeName.ELASTICDIAGRAM_Pos_Deformation:
                        reader.GetDoubleList(attr, element => proxy.Pos_Deformation.Add(element));
                        break;
                    case AttributeName.ELASTICDIAGRAM_Neg_Effect:
                        reader.GetDoubleList(attr, element => proxy.Neg_Effect.Add(element));
                        break;
                    case AttributeName.ELASTICDIAGRAM_Neg_Deformation:
                        reader.GetDoubleList(attr, element => proxy.Neg_Deformation.Add(element));
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Rebuilds a node load. Its attribute names begin with NODEFORCE. It carries references to
        /// a load case, a node, an edge, a target structural object and a coordinate system, plus
        /// force and moment components, a multiplier and eccentricity settings.
        /// </summary>
        static NodeLoad DeserializeNodeLoad(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new NodeLoad.DeserializationProxy();
            SpecificErrorHandler eH = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                    case AttributeName.NODEFORCE_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.NODEFORCE_MatrixID:
                        // The matrix attribute becomes the load's local coordinate system,
                        // resolved as an object reference.
                        proxy.LocalCoordinateSystem = reader.GetObject<CoordinateSystem>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_LoadCaseID:
                        proxy.LoadCase = reader.GetObject<LoadCase>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_PointID:
                        proxy.Point = reader.GetObject<Node>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_EdgeID:
                        proxy.Edge = reader.GetObject<IEdge>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_ForceOnID:
                        // The object the force acts on is resolved as any IStructuralObject,
                        // separately from the node and edge references.
                        proxy.StructuralObject = reader.GetObject<IStructuralObject>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_DirType:
                        // The direction type is read before or after the components depending only
                        // on schema order, since each value is simply stored on the proxy.
                        proxy.DirectionType = reader.GetEnum<eDirectionType>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_X:
                        // X, Y and Z hold force components, and Mx, My and Mz hold moment
                        // components; each is an independent double.
                        proxy.X = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_Y:
                        proxy.Y = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_Z:
                        proxy.Z = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_Mx:
                        proxy.Mx = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_My:
                        proxy.My = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_Mz:
                        proxy.Mz = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_MulFac:
                        // The multiplier is stored as read; combining it with the components is
                        // left to the proxy or to NodeLoad.
                        proxy.Multiplier = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_EccType:
                        // The eccentricity type is read as an enum, and the Y and Z offsets as
                        // plain doubles.
                        proxy.EccType = reader.GetEnum<eEccType>(attr, eH);
                        break;
                    case AttributeName.NODEFORCE_EccY:
                        proxy.EccY = reader.GetDouble(attr);
                        break;
                    case AttributeName.NODEFORCE_EccZ:
                        proxy.EccZ = reader.GetDouble(attr);
                        break;
                }
            }

            return proxy.Deserialize(eH);
        }

        /// <summary>
        /// Reads an Int32 and returns it as T only if T has a member with that exact value. For an
        /// enum with members 0, 1 and 2, a stored 1 returns that member and a stored 5 throws.
        /// Enum.IsDefined checks named values only, so for flag members 1 and 2, a stored 3 is
        /// rejected even though it is their combination. Enum.IsDefined throws ArgumentException
        /// when the boxed int does not match T's underlying type, so T must be int-based.
        /// </summary>
        private static T SafeDeserializeEnumFromInt<T>(ICSDBReader reader, DynamicAttrDesc attr) where T : struct, Enum
        {
            var value = reader.GetInt32(attr);

            if (Enum.IsDefined(typeof(T), value))
            {
                // Boxing the int and unboxing it as T is allowed because an int-based enum unboxes
                // from a boxed int.
                return (T)(object)value;
            }
            else
            {
                // The message names both the enum type and the rejected number, so a bad stored
                // value can be traced back from the error alone.
                throw new FormatException($"The enum value for {typeof(T)} is not valid: {value}");
            }
        }
    }
}
