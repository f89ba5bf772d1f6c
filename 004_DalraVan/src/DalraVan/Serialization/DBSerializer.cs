/*
 * Turns a graph of model objects into a binary data buffer and a JSON schema that describes it.
 * Each object's own Serialize calls back into a typed overload, and every overload ends in Add.
 * Add buffers the object once by InstanceGuid and writes every object it references ahead of
 * itself, through R and Rs, which recurse via Include. Objects it owns are queued and written once
 * the outermost write returns. WriteSchema replays one default instance of each model type in a
 * schema-only mode, and WriteBinaryData flushes and empties the buffer. The type-id tables and the
 * property cache are static, so all instances in the process share them.
 */
using NorroRex.Serialization;
using DalraVan.Connection;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.ModelObjects.Structural.Purlin;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using A = DalraVan.Serialization.Desc.AttributeName;

namespace DalraVan.Serialization
{
    /// <summary>
    /// Writes model objects in the layout DBDeSerializer reads. Each object is buffered once by its
    /// InstanceGuid, and every object it refers to is written before it, so the reader can resolve
    /// the reference. Types with a hand-written reader get the attributes that reader takes; the
    /// other types are written by reflection over their [CustomSerializedName] properties.
    /// </summary>
    public class DBSerializer : ISerializer
    {
        /// <summary>
        /// Type ids for serialized names that are not ObjectType members. They are static, so a
        /// schema written by one serializer describes the data written by another in this process.
        /// </summary>
        private const int DynamicTypeIdBase = 1000;
        /// <summary>
        /// Maps names to ids, with dynamicTypeNames holding the reverse. Both are guarded by a lock
        /// on dynamicTypeIds. A new id is 1000 plus the count at insertion: the first unknown name
        /// gets 1000, the next 1001.
        /// </summary>
        private static readonly Dictionary<string, int> dynamicTypeIds = new Dictionary<string, int>();
        private static readonly Dictionary<int, string> dynamicTypeNames = new Dictionary<int, string>();
        /// <summary>
        /// A static cache of each type's reflected properties. It is concurrent because every
        /// serializer instance in the process shares it.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> reflectedProperties = new ConcurrentDictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// One default instance of every model type with a parameterless constructor, replayed
        /// into the schema so that it is complete before any object is serialized.
        /// </summary>
        private static readonly Lazy<List<ModelObject>> samples = new Lazy<List<ModelObject>>(() =>
        {
            // Scans the assembly that declares ModelObject and every loaded assembly that
            // references it. Distinct drops types seen twice. Only concrete, non-generic types
            // with a parameterless constructor (public or not) are instantiated. Being Lazy, this
            // runs on the first WriteSchema.
            var definedIn = typeof(ModelObject).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == definedIn || a.GetReferencedAssemblies().Any(x => x.Name == definedIn))
                .SelectMany(a => a.GetTypes()).Distinct()
                .Where(t => typeof(ModelObject).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                .Select(t => t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null))
                .Where(c => c != null).Select(c => (ModelObject)c.Invoke(null)).ToList();
        });

        /// <summary>
        /// Holds the bytes of every written object in write order, until WriteBinaryData copies and
        /// truncates it.
        /// </summary>
        private readonly MemoryStream buffer = new MemoryStream();
        /// <summary>
        /// An object is entered here before its references are written. A reference that leads back
        /// to it therefore returns at once instead of recursing without end.
        /// </summary>
        private readonly Dictionary<Guid, ISerializable> bufferedObjects = new Dictionary<Guid, ISerializable>();
        /// <summary>
        /// The parser is given DynamicTypeName as its lookup from type id to name.
        /// </summary>
        private readonly CSDBSchemaParser schemaParser = new CSDBSchemaParser(DynamicTypeName);
        /// <summary>
        /// Per instance: each type's attribute list goes to the schema only the first time an
        /// object of that type is seen.
        /// </summary>
        private readonly HashSet<Type> typesInSchema = new HashSet<Type>();
        /// <summary>
        /// True only inside WriteSchema. Add then records types and writes no data.
        /// </summary>
        private bool schemaOnly;
        /// <summary>
        /// The nesting depth of Write calls. Zero means the object being written was not reached
        /// through a reference.
        /// </summary>
        private int writing;
        /// <summary>
        /// Owned objects found during a write, held until the outermost write has finished.
        /// </summary>
        private readonly Queue<IModelObject> ownedObjects = new Queue<IModelObject>();

        /// <summary>
        /// DefaultOwnerGuid stays Guid.Empty, so an object without an owner is written with an
        /// empty OwnerGuid.
        /// </summary>
        public DBSerializer()
        {
        }

        public DBSerializer(Guid defaultOwnerGuid)
        {
            // This guid replaces Guid.Empty as the OwnerGuid in Begin, through Owner.
            DefaultOwnerGuid = defaultOwnerGuid;
        }

        /// <summary>
        /// Written as the OwnerGuid of objects that have none.
        /// </summary>
        public Guid DefaultOwnerGuid { get; set; }

        /// <summary>
        /// Called with the buffered objects when a different object comes with a guid that is
        /// already buffered; the object is not written.
        /// </summary>
        public Action<Dictionary<Guid, ISerializable>, IModelObject> HandleDifferentObjectsSameGuid { get; set; }

        /// <summary>
        /// A copy, so it outlives WriteBinaryData, which empties the buffer.
        /// </summary>
        public IReadOnlyDictionary<Guid, ISerializable> GetBufferedObjects() => new Dictionary<Guid, ISerializable>(bufferedObjects);

        /// <summary>
        /// Writes schema.json; prefixed puts an Int32 byte length in front, as the pipe reads it.
        /// </summary>
        public void WriteSchema(Stream stream, bool prefixed)
        {
            // The samples go through their own Serialize, which picks what is written for them.
            schemaOnly = true;
            // The finally block puts schemaOnly back even when a sample's Serialize throws, so
            // later data writes are not dropped.
            try
            {
                // Reading samples.Value triggers the assembly scan on the first call. Types
                // already written in a data pass are in typesInSchema and are not added twice.
                foreach (var sample in samples.Value)
                    sample.Serialize(this);
            }
            finally
            {
                schemaOnly = false;
            }
            // The whole schema collected so far is written, including the types added by earlier
            // data passes on this instance.
            var bytes = ElroFenFile.Encoding.GetBytes(schemaParser.Schema.ToJSON().ToString(2));
            // With prefixed, MessageHelper frames the bytes. Without it, the raw JSON bytes go
            // straight to the stream.
            if (prefixed)
                MessageHelper.WriteMessageToStream(stream, writer => writer.Write(bytes));
            else
                stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes data.bin; prefixed puts a UInt64 byte length in front, as DBBinaryWriter does.
        /// Empties the buffer and the buffered objects.
        /// </summary>
        public void WriteBinaryData(Stream stream, bool prefixed)
        {
            // The length is that of the whole buffer. The writer is opened with leaveOpen true, so
            // disposing it does not close the caller's stream.
            if (prefixed)
                using (var writer = new BinaryWriter(stream, DBBinaryWriter.Encoding, true))
                    writer.Write((UInt64)buffer.Length);
            // Rewinds before copying, because writing into the buffer left its position at the
            // end.
            buffer.Position = 0;
            buffer.CopyTo(stream);
            // Truncating and clearing bufferedObjects means a later Serialize of the same object
            // writes it again into the next batch.
            buffer.SetLength(0);
            bufferedObjects.Clear();
        }

        private void Add(ModelObject obj)
        {
            // A null reference adds nothing. R still writes the attribute for it.
            if (obj == null)
                return;
            // In the schema pass there is no guid check and no buffering. Only the type's
            // attribute list is recorded.
            if (schemaOnly)
            {
                AddToSchema(obj);
                return;
            }
            // A second Serialize of the same instance is skipped silently. A different instance
            // with a buffered guid goes to HandleDifferentObjectsSameGuid if one is set. In
            // neither case is anything written.
            if (bufferedObjects.TryGetValue(obj.InstanceGuid, out var buffered))
            {
                if (!ReferenceEquals(buffered, obj))
                    HandleDifferentObjectsSameGuid?.Invoke(bufferedObjects, obj);
                return;
            }
            // Entered before Write, so references that loop back to this object stop at the check
            // above.
            bufferedObjects.Add(obj.InstanceGuid, obj);
            AddToSchema(obj);
            // Each object gets its own writer: the objects it refers to are appended to the buffer
            // while it is written, and it follows them.
            var writer = new DBBinaryWriter();
            // The counter brackets only Write. Objects reached through references raise it above
            // zero, so they do not drain the owned queue.
            writing++;
            Write(writer, obj);
            writing--;
            writer.WriteBinaryData(buffer);
            // The objects it owns (which hold it as eOwnedBy) are part of its graph; they refer to
            // it, and may refer to an object that is still being written further out, so they
            // follow the object that started the write.
            obj.GetBackRefHoldersWhere<IModelObject>(eReferenceType.eOwnedBy).ForEach(ownedObjects.Enqueue);
            // Only the outermost Add drains the queue. Including an owned object can queue more,
            // and the loop runs until none are left. Objects already buffered return early in Add.
            if (writing == 0)
                while (ownedObjects.Count > 0)
                    Include(ownedObjects.Dequeue());
        }

        private void AddToSchema(ModelObject obj)
        {
            // HashSet.Add returns false for a type already present, so each type is written to the
            // schema once per instance.
            if (typesInSchema.Add(obj.GetType()))
                Write(schemaParser, obj);
        }

        private void Include(IModelObject obj)
        {
            // Going through the object's own Serialize picks the matching typed overload, which
            // leads back to Add.
            obj?.Serialize(this);
        }

        /// <summary>
        /// Example: an object with OwnerGuid Guid.Empty, written by a serializer built with guid G,
        /// is written as owned by G.
        /// </summary>
        private Guid Owner(ModelObject obj) => obj.OwnerGuid == Guid.Empty ? DefaultOwnerGuid : obj.OwnerGuid;

        #region type ids
        /// <summary>
        /// Types whose serialized name is an ObjectType member keep that member's value. Every
        /// other name gets a dynamic id from 1000 up.
        /// </summary>
        private static int TypeId(Type type)
        {
            var name = CustomSerializedNameAttribute.GetSerializationName(type);
            // TryParse also accepts numeric strings. IsDefined rejects those that match no
            // ObjectType member, so they fall through to a dynamic id.
            if (Enum.TryParse(name, false, out ObjectType objectType) && Enum.IsDefined(typeof(ObjectType), objectType))
                return (int)objectType;
            lock (dynamicTypeIds)
            {
                if (!dynamicTypeIds.TryGetValue(name, out int id))
                {
                    // Id and name enter both maps inside the same lock, so the two directions stay
                    // in step.
                    id = DynamicTypeIdBase + dynamicTypeIds.Count;
                    dynamicTypeIds.Add(name, id);
                    dynamicTypeNames.Add(id, name);
                }
                return id;
            }
        }

        /// <summary>
        /// An id that was never handed out makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private static string DynamicTypeName(int id)
        {
            lock (dynamicTypeIds)
                return dynamicTypeNames[id];
        }
        #endregion

        #region attribute helpers
        /// <summary>
        /// Every object, hand-written or reflected, starts with the same three attributes in this
        /// order: type id, InstanceGuid, OwnerGuid.
        /// </summary>
        private void Begin(ICSDBWriter w, int typeId, ModelObject obj)
        {
            // The type id is the INVALID_ATTR int that starts every object.
            w.SerializeAttr(A.INVALID_ATTR.ToString(), AttrValueType.eINT, typeId);
            w.SerializeAttr(A.InstanceGuid.ToString(), AttrValueType.eGUID, obj.InstanceGuid);
            w.SerializeAttr(A.OwnerGuid.ToString(), AttrValueType.eGUID, Owner(obj));
        }

        private void Begin(ICSDBWriter w, ObjectType type, ModelObject obj) => Begin(w, (int)type, obj);

        /// <summary>
        /// Layered objects also carry their layer right after the guids. In the data pass R writes
        /// the layer first.
        /// </summary>
        private void BeginLayered(ICSDBWriter w, ObjectType type, ModelObjectWithLayer obj)
        {
            Begin(w, type, obj);
            R(w, A.LayerID, obj.Layer);
        }

        /// <summary>
        /// The short helpers pair an attribute name with its value type. B and E both store as
        /// eINT, so bools and enums share the integer encoding.
        /// </summary>
        private static void I(ICSDBWriter w, A name, int value) => w.SerializeAttr(name.ToString(), AttrValueType.eINT, value);
        private static void B(ICSDBWriter w, A name, bool value) => w.SerializeAttr(name.ToString(), AttrValueType.eINT, value);
        private static void F(ICSDBWriter w, A name, double value) => w.SerializeAttr(name.ToString(), AttrValueType.eFLOAT, value);
        private static void D(ICSDBWriter w, A name, double value) => w.SerializeAttr(name.ToString(), AttrValueType.eDOUBLE, value);
        private static void S(ICSDBWriter w, A name, string value) => w.SerializeAttr(name.ToString(), AttrValueType.eSTRING, value);
        private static void E(ICSDBWriter w, A name, Enum value) => w.SerializeAttr(name.ToString(), AttrValueType.eINT, value);
        /// <summary>
        /// A null collection becomes an empty list, so the attribute is still written and every
        /// instance of the type gives the same attribute list.
        /// </summary>
        private static void Fs(ICSDBWriter w, A name, IEnumerable<float> value) => w.SerializeAttr(name.ToString(), AttrValueType.eFLOATARR, (value ?? Enumerable.Empty<float>()).ToList());
        private static void Ds(ICSDBWriter w, A name, IEnumerable<double> value) => w.SerializeAttr(name.ToString(), AttrValueType.eDOUBLEARR, (value ?? Enumerable.Empty<double>()).ToList());
        // A List, because the schema takes the enum type from the collection's generic argument.
        private static void Es<T>(ICSDBWriter w, A name, IEnumerable<T> value) where T : struct, Enum => w.SerializeAttr(name.ToString(), AttrValueType.eENUMARR, (value ?? Enumerable.Empty<T>()).ToList());

        /// <summary>
        /// A reference: in the data pass the referenced object is written first.
        /// </summary>
        private void R(ICSDBWriter w, A name, IModelObject value) => R(w, name.ToString(), value);

        /// <summary>
        /// The referenced object is written only in the binary pass. In the schema pass it is not
        /// visited, and only the attribute's name and type are recorded.
        /// </summary>
        private void R(ICSDBWriter w, string name, IModelObject value)
        {
            if (w is DBBinaryWriter)
                Include(value);
            // The value is passed even when null, so the attribute is present in both cases.
            w.SerializeAttr(name, AttrValueType.eGUID, value);
        }

        private void Rs(ICSDBWriter w, A name, IEnumerable<IModelObject> value) => Rs(w, name.ToString(), value);

        private void Rs(ICSDBWriter w, string name, IEnumerable<IModelObject> value)
        {
            // Materialised once, so the sequence is not enumerated again between Include and
            // SerializeAttr.
            var list = (value ?? Enumerable.Empty<IModelObject>()).ToList();
            if (w is DBBinaryWriter)
                list.ForEach(Include);
            w.SerializeAttr(name, AttrValueType.eGUIDARR, list);
        }

        /// <summary>
        /// Builds the member name from a prefix and an index: "RELEASE_Value_" with 0 gives
        /// A.RELEASE_Value_0. Enum.Parse throws when no member has that name.
        /// </summary>
        private static A Indexed(string prefix, int i) => (A)Enum.Parse(typeof(A), prefix + i);

        /// <summary>
        /// The seven values and types shared by releases and supports, in X, Y, Z, XX, YY, ZZ, W
        /// order.
        /// </summary>
        private static void ReleaseValues(ICSDBWriter w, ReleaseBase r, string valuePrefix, string typePrefix)
        {
            // The two arrays share their index: index 0 pairs X with X_type, and index 6 pairs W
            // with W_type. The index is also the suffix of both attribute names.
            var values = new[] { r.X, r.Y, r.Z, r.XX, r.YY, r.ZZ, r.W };
            var types = new[] { r.X_type, r.Y_type, r.Z_type, r.XX_type, r.YY_type, r.ZZ_type, r.W_type };
            for (int i = 0; i < values.Length; i++)
            {
                F(w, Indexed(valuePrefix, i), values[i]);
                E(w, Indexed(typePrefix, i), types[i]);
            }
        }
        #endregion

        #region writers
        /// <summary>
        /// Writes one object. Every instance of a type must give the same attribute list, since the
        /// schema holds one list per type.
        /// </summary>
        private void Write(ICSDBWriter w, ModelObject obj)
        {
            // In a pattern switch the first matching case wins, so a subtype's case must come
            // before any case for its base type.
            switch (obj)
            {
                case Style o:
                    Begin(w, ObjectType.STYLE, o);
                    // Color is written as eARGB, not through one of the helpers.
                    w.SerializeAttr(A.STYLE_Diffuse.ToString(), AttrValueType.eARGB, o.Color);
                    I(w, A.STYLE_LineType, o.LineType);
                    F(w, A.STYLE_LineWidth, o.LineWidth);
                    F(w, A.STYLE_Transparency, o.Transparency);
                    E(w, A.STYLE_ForObj, o.ForObjType);
                    E(w, A.STYLE_ByAttrib, o.ByAttrib);
                    break;

                case Layer o:
                    Begin(w, ObjectType.LAYER, o);
                    S(w, A.LAYER_Name, o.Name);
                    B(w, A.LAYER_Visible, o.Visible);
                    B(w, A.LAYER_Locked, o.Locked);
                    B(w, A.LAYER_UseTypeStyle, o.UseTypeStyle);
                    // The layer's style is written before the layer itself.
                    R(w, A.StyleID, o.Style);
                    break;

                case GlobalSettingsObject o:
                    Begin(w, ObjectType.GLOBAL, o);
                    R(w, A.GLOBAL_SelfWeightCaseID, o.SelfWeightCase);
                    D(w, A.GLOBAL_Buckling_LimitEigenVal, o.EigenValueLimit);
                    break;

                case DocPicture o:
                    Begin(w, ObjectType.DOC_PICTURE, o);
                    S(w, A.DOC_PICTURE_Name, o.Name);
                    I(w, A.DOC_PICTURE_WidthPix, o.WidthPixels);
                    I(w, A.DOC_PICTURE_WidthMM, o.WidthMM);
                    I(w, A.DOC_PICTURE_HeightPix, o.HeightPixels);
                    I(w, A.DOC_PICTURE_HeightMM, o.HeightMM);
                    // A null image is written as an empty byte array, so the attribute is never
                    // null.
                    w.SerializeAttr(A.DOC_PICTURE_Data.ToString(), AttrValueType.ePNG, o.Image ?? new byte[0]);
                    break;

                case Node o:
                    BeginLayered(w, ObjectType.POINT, o);
                    D(w, A.POINT_X, o.X);
                    D(w, A.POINT_Y, o.Y);
                    D(w, A.POINT_Z, o.Z);
                    break;

                case CoordinateSystem o:
                    Begin(w, ObjectType.MATRIX, o);
                    D(w, A.MATRIX_XX, o.X.X);
                    D(w, A.MATRIX_XY, o.X.Y);
                    D(w, A.MATRIX_XZ, o.X.Z);
                    D(w, A.MATRIX_YX, o.Y.X);
                    D(w, A.MATRIX_YY, o.Y.Y);
                    D(w, A.MATRIX_YZ, o.Y.Z);
                    D(w, A.MATRIX_ZX, o.Z.X);
                    D(w, A.MATRIX_ZY, o.Z.Y);
                    D(w, A.MATRIX_ZZ, o.Z.Z);
                    D(w, A.MATRIX_OX, o.O.X);
                    D(w, A.MATRIX_OY, o.O.Y);
                    D(w, A.MATRIX_OZ, o.O.Z);
                    break;

                case Line o:
                    BeginLayered(w, ObjectType.LINE, o);
                    R(w, A.LINE_A, o.StartNode);
                    R(w, A.LINE_B, o.EndNode);
                    R(w, A.LINE_MatrixID, o.LocalCoordinateSystem);
                    break;

                case Arc o:
                    BeginLayered(w, ObjectType.CIRCLEARC, o);
                    R(w, A.CIRCLEARC_A, o.StartNode);
                    R(w, A.CIRCLEARC_B, o.EndNode);
                    R(w, A.CIRCLEARC_C, o.OrigoNode);
                    R(w, A.CIRCLEARC_MatrixID, o.LocalCoordinateSystem);
                    // The eBool field is reduced to a bool: TRUE gives true, and any other value
                    // gives false.
                    B(w, A.CIRCLEARC_Clockwise, o.Clockwise == eBool.TRUE);
                    break;

                case Polygon o:
                    BeginLayered(w, ObjectType.POLYGON, o);
                    // The polygon type is written as a plain int through I, not through E.
                    I(w, A.POLYGON_Type, (int)o.PolygonType);
                    R(w, A.POLYGON_MatrixID, o.LocalCoordinateSystem);
                    // Edges and holes are written before the polygon, each list in its own order.
                    Rs(w, A.POLYGON_LinesID, o.Edges);
                    Rs(w, A.POLYGON_HolesID, o.Holes);
                    break;

                case Section o:
                    Begin(w, ObjectType.SECTION, o);
                    S(w, A.SECTION_Name, o.Name);
                    S(w, A.SECTION_GroupName, o.GroupName);
                    E(w, A.SECTION_Type, o.SectionType);
                    S(w, A.SECTION_SubType, o.SubType);
                    S(w, A.SECTION_Desc, o.Desc);
                    S(w, A.SECTION_Comment, o.Comment);
                    S(w, A.SECTION_Origin, o.Origin);
                    S(w, A.SECTION_Parameters, o.Parameters);
                    S(w, A.SECTION_ExportName, o.ExportName);
                    // The same material is written under two attribute names.
                    R(w, A.SECTION_MaterialID_For_Create, o.Material);
                    R(w, A.SECTION_MaterialID_For_Property, o.Material);
                    break;

                // The writer for this type is named with its NorroRex namespace.
                case NorroRex.ModelObjects.Sections.SectionMacro o:
                    Begin(w, ObjectType.SECTIONMACRO, o);
                    R(w, A.SECTION_COMMON_SectionID, o.Section);
                    I(w, A.SECTION_COMMON_MacroCode, (int)o.SectionMacroCode);
                    Fs(w, A.SECTIONMACRO_Data, o.Data);
                    Rs(w, A.SECTIONMACRO_StiffenerIDs, o.Stiffeners);
                    break;

                case SectionItem o:
                    Begin(w, ObjectType.SECTIONITEM, o);
                    R(w, A.SECTIONITEM_SectionID, o.Section);
                    R(w, A.SECTIONITEM_PolygonID, o.Polygon);
                    R(w, A.SECTIONITEM_MaterialID, o.Material);
                    break;

                case SecDraft_Section o:
                    Begin(w, ObjectType.SECDRAFT_SECTION, o);
                    R(w, A.SECDRAFT_SECTION_SectionID, o.Section);
                    Rs(w, A.SECDRAFT_SECTION_PolygonIDs, o.Polygons);
                    Rs(w, A.SECDRAFT_SECTION_MaterialIDs, o.Materials);
                    // Plate segments are written before the draft section. Each one first writes
                    // its own edge, and a line's edge first writes its nodes.
                    Rs(w, A.SECDRAFT_SECTION_PlateSegmentIDs, o.PlateSegments);
                    E(w, A.SECDRAFT_SECTION_Type, o.Type);
                    D(w, A.SECDRAFT_SECTION_DrawingOrigo_X, o.DrawingOrigo_X);
                    D(w, A.SECDRAFT_SECTION_DrawingOrigo_Y, o.DrawingOrigo_Y);
                    break;

                case SecDraft_PlateSegment o:
                    Begin(w, ObjectType.SECDRAFT_PLATE_SEGMENT, o);
                    R(w, A.SECDRAFT_PLATESEGMENT_EdgeID, o.Edge);
                    F(w, A.SECDRAFT_PLATESEGMENT_Thickness, o.Thickness);
                    E(w, A.SECDRAFT_PLATESEGMENT_Eccentricity, o.Eccentricity);
                    // The buckling types are written as an enum array. Es turns them into a List,
                    // so the schema sees the enum type.
                    Es(w, A.SECDRAFT_PLATESEGMENT_BucklingTypes, o.BucklingTypes);
                    break;

                case SecDraft_IntermediateStiffener o:
                    Begin(w, ObjectType.SECDRAFT_INTERMEDIATE_STIFFENER, o);
                    S(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Name, o.Name);
                    R(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_PlateSegmentID, o.PlateSegment);
                    E(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_DistanceFromEnd, o.DistanceFrom);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Distance, o.Distance);
                    E(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_PlateSide, o.PlateSide);
                    E(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Type, o.Type);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Diameter, o.Diameter);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Length1, o.Length1);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Length2, o.Length2);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Height, o.Height);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Alpha, o.Alpha);
                    F(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_Radius, o.Radius);
                    E(w, A.SECDRAFT_INTERMEDIATE_STIFFENER_BucklingType, o.BucklingType);
                    break;

                case SecDraft_EdgeStiffener o:
                    Begin(w, ObjectType.SECDRAFT_EDGE_STIFFENER, o);
                    S(w, A.SECDRAFT_EDGE_STIFFENER_Name, o.Name);
                    R(w, A.SECDRAFT_EDGE_STIFFENER_PlateSegmentID, o.PlateSegment);
                    R(w, A.SECDRAFT_EDGE_STIFFENER_NodeID, o.Node);
                    E(w, A.SECDRAFT_EDGE_STIFFENER_BucklingType, o.BucklingType);
                    E(w, A.SECDRAFT_EDGE_STIFFENER_Type, o.Type);
                    Fs(w, A.SECDRAFT_EDGE_STIFFENER_Angle, o.AngleDeg);
                    Fs(w, A.SECDRAFT_EDGE_STIFFENER_Radius, o.Radius);
                    Fs(w, A.SECDRAFT_EDGE_STIFFENER_Length, o.Length);
                    break;

                case SecDraft_DesignStiffener o:
                    Begin(w, ObjectType.SECDRAFT_DESIGN_STIFFENER, o);
                    R(w, A.SECDRAFT_DESIGN_STIFFENER_SecDraftID, o.SecDraft);
                    E(w, A.SECDRAFT_DESIGN_STIFFENER_Type, o.Type);
                    Rs(w, A.SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs1, o.PlateSegments1);
                    Rs(w, A.SECDRAFT_DESIGN_STIFFENER_PlateSegmentIDs2, o.PlateSegments2);
                    R(w, A.SECDRAFT_DESIGN_STIFFENER_SupportedPlateID, o.SupportedPlate);
                    R(w, A.SECDRAFT_DESIGN_STIFFENER_WebPlateSegmentID, o.WebPlate);
                    F(w, A.SECDRAFT_DESIGN_STIFFENER_Hw, o.Hw);
                    E(w, A.SECDRAFT_DESIGN_STIFFENER_AutoCalculate, o.TredMethod);
                    D(w, A.SECDRAFT_DESIGN_STIFFENER_SigmaCr_N, o.SigmaCr_N);
                    D(w, A.SECDRAFT_DESIGN_STIFFENER_SigmaCr_M, o.SigmaCr_M);
                    D(w, A.SECDRAFT_DESIGN_STIFFENER_K_N, o.K_N);
                    D(w, A.SECDRAFT_DESIGN_STIFFENER_K_M, o.K_M);
                    break;

                case RolledConnection o:
                    Begin(w, ObjectType.SECDRAFT_ROLLED_CONNECTION, o);
                    D(w, A.SECDRAFT_ROLLED_CONNECTION_Radius, o.Radius);
                    R(w, A.SECDRAFT_ROLLED_CONNECTION_WebPlateSegmentID, o.Web);
                    Rs(w, A.SECDRAFT_ROLLED_CONNECTION_FlangePlateSegmentIDs, o.Flanges);
                    break;

                case SectionDesignParam_Steel o:
                    Begin(w, ObjectType.SECTIONDESIGNPARAM_STEEL, o);
                    R(w, A.SECTIONDESIGNPARAM_STEEL_SectionID, o.Section);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_DesignCode_Strength, o.DesignCode_Strength);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_DesignCode_GlobalBuckling, o.DesignCode_GlobalBuckling);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_DesignCode_LocalBuckling, o.DesignCode_LocalBuckling);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_BucklingCurveX, o.BucklingCurveX);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_BucklingCurveY, o.BucklingCurveY);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_BucklingCurveZ, o.BucklingCurveZ);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_BucklingCurveLTB, o.BucklingCurveLTB);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_BucklingCurveLTB_Purlin, o.BucklingCurveLTB_Purlin);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_LTB_CalcMode, o.LTB_CalcMode);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_SectionType, o.SectionType);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_SectionShape, o.SectionShape);
                    E(w, A.SECTIONDESIGNPARAM_STEEL_ShapingMethod, o.ShapingMethod);
                    Rs(w, A.SECTIONDESIGNPARAM_STEEL_ShearBucklingY_PlateSegmentIDs, o.ShearY_PlateSegments);
                    Rs(w, A.SECTIONDESIGNPARAM_STEEL_ShearBucklingZ_PlateSegmentIDs, o.ShearZ_PlateSegments);
                    Rs(w, A.SECTIONDESIGNPARAM_STEEL_TopFlangePlateIDs, o.TopFlangePlates);
                    Rs(w, A.SECTIONDESIGNPARAM_STEEL_BottomFlangePlateIDs, o.BottomFlangePlates);
                    F(w, A.SECTIONDESIGNPARAM_STEEL_Hd, o.Hd);
                    F(w, A.SECTIONDESIGNPARAM_ThicknessTolerance_Value, o.ThicknessToleranceValue);
                    F(w, A.SECTIONDESIGNPARAM_STEEL_NumberOf90DegFoldings, o.NumberOf90DegreeFoldings);
                    E(w, A.SECTIONDESIGNPARAM_ThicknessTolerance_Enum, o.ThicknessToleranceType);
                    break;

                case ElasticDiagram o:
                    Begin(w, ObjectType.ELASTICDIAGRAM, o);
                    S(w, A.ELASTICDIAGRAM_Name, o.Name);
                    E(w, A.ELASTICDIAGRAM_Type, o.Type);
                    E(w, A.ELASTICDIAGRAM_Shape, o.Shape);
                    E(w, A.ELASTICDIAGRAM_InitialValue, o.InitialValue);
                    Ds(w, A.ELASTICDIAGRAM_Pos_Effect, o.Pos_Effect);
                    Ds(w, A.ELASTICDIAGRAM_Pos_Deformation, o.Pos_Deformation);
                    Ds(w, A.ELASTICDIAGRAM_Neg_Effect, o.Neg_Effect);
                    Ds(w, A.ELASTICDIAGRAM_Neg_Deformation, o.Neg_Deformation);
                    break;

                case Release o:
                    Begin(w, ObjectType.RELEASE, o);
                    S(w, A.RELEASE_Name, o.Name);
                    // Releases use the "RELEASE_Value_" and "RELEASE_Type_" prefixes, giving
                    // attributes RELEASE_Value_0 to RELEASE_Value_6 and RELEASE_Type_0 to
                    // RELEASE_Type_6.
                    ReleaseValues(w, o, "RELEASE_Value_", "RELEASE_Type_");
                    // The diagrams follow the same X to W order, so diagram i belongs to value i.
                    // A null diagram is written as an empty reference.
                    var diagrams = new[] { o.DiagramX, o.DiagramY, o.DiagramZ, o.DiagramXX, o.DiagramYY, o.DiagramZZ, o.DiagramW };
                    for (int i = 0; i < diagrams.Length; i++)
                        R(w, Indexed("RELEASE_ElasticDiagramID_", i), diagrams[i]);
                    break;

                case Support o:
                    Begin(w, ObjectType.SUPPORT, o);
                    S(w, A.SUPPORT_Name, o.Name);
                    E(w, A.SUPPORT_Type, o.SupportType);
                    // Supports use "SUPPORT_DOF_" as the type prefix, so their type attributes are
                    // SUPPORT_DOF_0 to SUPPORT_DOF_6.
                    ReleaseValues(w, o, "SUPPORT_Value_", "SUPPORT_DOF_");
                    break;

                case Beam o:
                    Begin(w, ObjectType.STRUCTURAL_MEMBER, o);
                    R(w, A.STRUCTURAL_MEMBER_MatrixID, o.LocalCoordinateSystem);
                    S(w, A.STRUCTURAL_MEMBER_Name, o.Name);
                    R(w, A.STRUCTURAL_MEMBER_EdgeID, o.Edge);
                    R(w, A.STRUCTURAL_MEMBER_ReinforcementID, o.Reinforcement);
                    R(w, A.STRUCTURAL_MEMBER_SectionID, o.Section);
                    R(w, A.STRUCTURAL_MEMBER_ReleaseID_A, o.ReleaseStart);
                    R(w, A.STRUCTURAL_MEMBER_ReleaseID_B, o.ReleaseEnd);
                    R(w, A.STRUCTURAL_MEMBER_GroupID, o.StructuralGroup);
                    E(w, A.STRUCTURAL_MEMBER_EccType, o.EccType);
                    F(w, A.STRUCTURAL_MEMBER_Eccentricity_Y, o.Eccentricity_Y);
                    F(w, A.STRUCTURAL_MEMBER_Eccentricity_Z, o.Eccentricity_Z);
                    // Stored in degrees; the reader converts back to radians.
                    F(w, A.STRUCTURAL_MEMBER_Eccentricity_D, o.Direction_Deg);
                    I(w, A.STRUCTURAL_MEMBER_Convergence, o.FiniteElementCount);
                    F(w, A.STRUCTURAL_MEMBER_GeomImpV, o.BowImperfectionY);
                    F(w, A.STRUCTURAL_MEMBER_GeomImpW, o.BowImperfectionZ);
                    E(w, A.STRUCTURAL_MEMBER_FE_Type, o.FiniteElementType);
                    break;

                case Link o:
                    BeginLayered(w, ObjectType.LINK, o);
                    S(w, A.LINK_Name, o.Name);
                    R(w, A.LINK_ReleaseID, o.Release);
                    R(w, A.LINK_LinkA, o.LinkA);
                    R(w, A.LINK_LinkB, o.LinkB);
                    R(w, A.LINK_LinkARefEdge, o.LinkARefEdge);
                    R(w, A.LINK_LinkBRefEdge, o.LinkBRefEdge);
                    R(w, A.LINK_MatrixID, o.LocalCoordSys);
                    E(w, A.LINK_LinkType, o.LinkType);
                    D(w, A.LINK_Rotation, o.RotationDeg);
                    D(w, A.LINK_InterfacePos, o.InterfacePosition);
                    break;

                case RigidBody o:
                    Begin(w, ObjectType.STRUCTURAL_RIGIDBODY, o);
                    S(w, A.STRUCTURAL_RIGIDBODY_Name, o.Name);
                    Rs(w, A.STRUCTURAL_RIGIDBODY_Items, o.Items);
                    break;

                case SupportPoint o:
                    Begin(w, ObjectType.SUPPORT_POINT, o);
                    S(w, A.SUPPORT_POINT_Name, o.Name);
                    R(w, A.SUPPORT_POINT_MatrixID, o.LocalCoordinateSystem);
                    R(w, A.SUPPORT_POINT_SupportID, o.Support);
                    R(w, A.SUPPORT_POINT_PointID, o.CSPoint);
                    R(w, A.SUPPORT_POINT_EdgeID, o.Edge);
                    R(w, A.SUPPORT_POINT_StructuralID, o.StructuralObject);
                    E(w, A.SUPPORT_POINT_EccType, o.EccType);
                    D(w, A.SUPPORT_POINT_EccY, o.EccY);
                    D(w, A.SUPPORT_POINT_EccZ, o.EccZ);
                    E(w, A.SUPPORT_POINT_DirType, o.DirectionType);
                    break;

                case LoadGroupData o:
                    Begin(w, ObjectType.LOADGROUP, o);
                    S(w, A.LOADGROUP_Name, o.Name);
                    E(w, A.LOADGROUP_LoadGroupType, o.LoadGroupType);
                    F(w, A.LOADGROUP_Factor_0, o.Factor0);
                    F(w, A.LOADGROUP_Factor_1, o.Factor1);
                    F(w, A.LOADGROUP_Factor_2, o.Factor2);
                    F(w, A.LOADGROUP_Factor_3, o.Factor3);
                    B(w, A.LOADGROUP_CombinableAccidental, o.CombinableAccidental);
                    B(w, A.LOADGROUP_CombinableCases, o.CombinableCases);
                    B(w, A.LOADGROUP_LiveLoadLimit, o.LiveLoadLimit);
                    E(w, A.LOADGROUP_FloodZone, o.FloodZone);
                    E(w, A.LOADGROUP_EQ_Type, o.EQ_Type);
                    R(w, A.LOADGROUP_EQ_EffectID, o.EQ_Effect);
                    B(w, A.LOADGROUP_Fire_Expansion, o.Fire_Expansion);
                    E(w, A.LOADGROUP_Fire_CombinationFacQ1, o.FireCombinationFacQ1);
                    break;

                case LoadCase o:
                    Begin(w, ObjectType.LOADCASE, o);
                    R(w, A.StyleID, o.Style);
                    S(w, A.LOADCASE_Name, o.Name);
                    R(w, A.LOADCASE_LoadGroupID, o.LoadGroup);
                    R(w, A.LOADCASE_AnalysisResultsID, o.ResultSettings);
                    B(w, A.LOADCASE_ConvertToMass, o.ConvertToMass);
                    B(w, A.LOADCASE_CanBeFavourable, o.CanBeFavourable);
                    B(w, A.LOADCASE_NotMainInTransientCmb, o.NotMainInTransientComb);
                    B(w, A.LOADCASE_NotMainInAccidentalCmb, o.NotMainInAccidentalComb);
                    E(w, A.LOADCASE_Direction, o.Direction);
                    B(w, A.LOADCASE_Calculate, o.Calculate);
                    break;

                case SurfaceLoad o:
                    // At most one of the two casts succeeds. The fields of the other kind are
                    // still written, as 0, default or null, so both kinds share one attribute
                    // list.
                    var uniform = o as UniformSurfaceLoad;
                    var linear = o as LinearSurfaceLoad;
                    Begin(w, ObjectType.PLATEFORCE, o);
                    // Any surface load that is not a LinearSurfaceLoad is tagged Uniform.
                    E(w, A.PLATEFORCE_Type, linear != null ? SurfaceLoad.DeserializationProxy.SurfaceLoadType.Linear : SurfaceLoad.DeserializationProxy.SurfaceLoadType.Uniform);
                    S(w, A.PLATEFORCE_Name, o.Name);
                    R(w, A.PLATEFORCE_PolygonID, o.Polygon);
                    R(w, A.PLATEFORCE_MatrixID, o.LocalCoordinateSystem);
                    R(w, A.PLATEFORCE_ForceOnID, o.LoadBearingObject);
                    R(w, A.PLATEFORCE_LoadCaseID, o.LoadCase);
                    E(w, A.PLATEFORCE_DirType, o.DirectionType);
                    // A linear load gets 0 here for all three components.
                    D(w, A.PLATEFORCE_X, uniform?.X ?? 0);
                    D(w, A.PLATEFORCE_Y, uniform?.Y ?? 0);
                    D(w, A.PLATEFORCE_Z, uniform?.Z ?? 0);
                    D(w, A.PLATEFORCE_MulFac, o.Multiplier);
                    E(w, A.PLATEFORCE_DistType, linear?.Distribution ?? default(eLinearityDirection));
                    E(w, A.PLATEFORCE_LoadDir, linear?.LoadDirection ?? default(eAxis));
                    // For a uniform load these references are null. They are still written, and R
                    // adds nothing for null.
                    R(w, A.PLATEFORCE_PointID_1, linear?.CSPoint1);
                    R(w, A.PLATEFORCE_PointID_2, linear?.CSPoint2);
                    R(w, A.PLATEFORCE_PointID_3, linear?.CSPoint3);
                    F(w, A.PLATEFORCE_LoadValue_1, linear?.Load1 ?? 0);
                    F(w, A.PLATEFORCE_LoadValue_2, linear?.Load2 ?? 0);
                    F(w, A.PLATEFORCE_LoadValue_3, linear?.Load3 ?? 0);
                    break;

                case NodeLoad o:
                    Begin(w, ObjectType.NODEFORCE, o);
                    S(w, A.NODEFORCE_Name, o.Name);
                    R(w, A.NODEFORCE_MatrixID, o.LocalCoordinateSystem);
                    R(w, A.NODEFORCE_LoadCaseID, o.LoadCase);
                    R(w, A.NODEFORCE_PointID, o.Point);
                    R(w, A.NODEFORCE_EdgeID, o.Edge);
                    R(w, A.NODEFORCE_ForceOnID, o.StructuralObject);
                    E(w, A.NODEFORCE_DirType, o.DirectionType);
                    D(w, A.NODEFORCE_X, o.X);
                    D(w, A.NODEFORCE_Y, o.Y);
                    D(w, A.NODEFORCE_Z, o.Z);
                    D(w, A.NODEFORCE_Mx, o.Mx);
                    D(w, A.NODEFORCE_My, o.My);
                    D(w, A.NODEFORCE_Mz, o.Mz);
                    D(w, A.NODEFORCE_MulFac, o.Multiplier);
                    E(w, A.NODEFORCE_EccType, o.EccType);
                    D(w, A.NODEFORCE_EccY, o.EccY);
                    D(w, A.NODEFORCE_EccZ, o.EccZ);
                    break;

                case LoadCombination o:
                    Begin(w, ObjectType.LOADCOMBINATION, o);
                    S(w, A.LOADCOMBINATION_Name, o.Name);
                    E(w, A.LOADCOMBINATION_Type, o.Type);
                    B(w, A.LOADCOMBINATION_Generated, o.Generated);
                    B(w, A.LOADCOMBINATION_Calculate, o.Calculate);
                    B(w, A.LOADCOMBINATION_FirstOrder, o.FirstOrder);
                    B(w, A.LOADCOMBINATION_SecondOrder, o.SecondOrder);
                    B(w, A.LOADCOMBINATION_Stability, o.Stability);
                    B(w, A.LOADCOMBINATION_EigenValue, o.EigenValue);
                    B(w, A.LOADCOMBINATION_DynamicEigenValue, o.DynamicEigenValue);
                    B(w, A.LOADCOMBINATION_BucklingSensitivity, o.BucklingSensitivity);
                    B(w, A.LOADCOMBINATION_ImperfectionSensitivity, o.ImperfectionSensitivity);
                    I(w, A.LOADCOMBINATION_EigenValueNum, o.EigenValueNum);
                    I(w, A.LOADCOMBINATION_DynamicEigenValueNum, o.DynamicEigenValueNum);
                    B(w, A.LOADCOMBINATION_ConStiffness, o.ConStiffness);
                    B(w, A.LOADCOMBINATION_ConSjIniOrSjSd, o.ConSjIniOrSjSd);
                    I(w, A.LOADCOMBINATION_BucklingInx, o.BucklingInx);
                    B(w, A.LOADCOMBINATION_GeneratedEQRes, o.GeneratedEQRes);
                    B(w, A.LOADCOMBINATION_NotionalLoad, o.NotionalLoad);
                    E(w, A.LOADCOMBINATION_NotionalLoadDir, o.NotionalLoadDir);
                    R(w, A.LOADCOMBINATION_AnalysisResultsID, o.ResultSettings);
                    E(w, A.LOADCOMBINATION_OperationalLevel, o.OperationalLevel);
                    B(w, A.LOADCOMBINATION_UseEffectiveSectionProperties, o.UseEffectiveSectionProperties);
                    break;

                case LoadCombItem o:
                    Begin(w, ObjectType.LOADCOMB_ITEM, o);
                    R(w, A.LOADCOMBITEM_LoadCaseID, o.LoadCase);
                    R(w, A.LOADCOMBITEM_LoadCombID, o.LoadCombination);
                    D(w, A.LOADCOMBITEM_Modifier, o.Modifier);
                    break;

                case MassDirection o:
                    Begin(w, ObjectType.MASSDIRECTION, o);
                    B(w, A.MASSDIRECTION_GlobalX, o.GlobalX);
                    B(w, A.MASSDIRECTION_GlobalY, o.GlobalY);
                    B(w, A.MASSDIRECTION_GlobalZ, o.GlobalZ);
                    break;

                case MassGroup o:
                    Begin(w, ObjectType.MASSGROUP, o);
                    S(w, A.MASSGROUP_Name, o.Name);
                    E(w, A.MASSGROUP_MassGroupType, o.MassGroupType);
                    break;

                case MassCase o:
                    Begin(w, ObjectType.MASSCASE, o);
                    R(w, A.MASSCASE_MassGroupID, o.MassGroup);
                    R(w, A.MASSCASE_Seismic_MassDirectionID, o.SeismicMassDirection);
                    R(w, A.MASSCASE_Vibration_MassDirectionID, o.VibrationMassDirection);
                    S(w, A.MASSCASE_Name, o.Name);
                    R(w, A.StyleID, o.Style);
                    break;

                case MassCombination o:
                    Begin(w, ObjectType.MASSCOMBINATION, o);
                    S(w, A.MASSCOMBINATION_Name, o.Name);
                    break;

                case MassCombItem o:
                    Begin(w, ObjectType.MASSCOMB_ITEM, o);
                    R(w, A.MASSCOMBITEM_MassCaseID, o.MassCase);
                    R(w, A.MASSCOMBITEM_MassCombID, o.MassCombination);
                    F(w, A.MASSCOMBITEM_Modifier, o.Modifier);
                    break;

                case DisplacementResult o:
                    Begin(w, ObjectType.Res_Displacement, o);
                    Fs(w, A.Res_Displacement_X, o.X);
                    Fs(w, A.Res_Displacement_Y, o.Y);
                    Fs(w, A.Res_Displacement_Z, o.Z);
                    Fs(w, A.Res_Displacement_W, o.W);
                    Fs(w, A.Res_Displacement_Rx, o.Rx);
                    Fs(w, A.Res_Displacement_Ry, o.Ry);
                    Fs(w, A.Res_Displacement_Rz, o.Rz);
                    Fs(w, A.Res_Displacement_Rxx, o.Rxx);
                    break;

                case ForceResult o:
                    Begin(w, ObjectType.Res_InternalForce, o);
                    Fs(w, A.Res_InternalForcce_N, o.N);
                    Fs(w, A.Res_InternalForcce_Vy, o.Vy);
                    Fs(w, A.Res_InternalForcce_Vz, o.Vz);
                    Fs(w, A.Res_InternalForcce_My, o.My);
                    Fs(w, A.Res_InternalForcce_Mz, o.Mz);
                    Fs(w, A.Res_InternalForcce_T, o.T);
                    Fs(w, A.Res_InternalForcce_B, o.B);
                    break;

                case LoadCombinationResult o:
                    Begin(w, ObjectType.Res_LoadCombination, o);
                    R(w, A.Res_LoadCombination_LoadCombination, o.LoadCombination);
                    R(w, A.Res_LoadCombination_FirstOrderDisplacement, o.FirstOrderDisplacement);
                    R(w, A.Res_LoadCombination_SecondOrderDisplacement, o.SecondOrderDisplacement);
                    R(w, A.Res_LoadCombination_FirstOrderForce, o.FirstOrderForce);
                    R(w, A.Res_LoadCombination_SecondOrderForce, o.SecondOrderForce);
                    Rs(w, A.Res_LoadCombination_BucklingDisplacements, o.BucklingDisplacements);
                    Fs(w, A.Res_LoadCombination_BucklingEigenValues, o.BucklingEigenValues);
                    Fs(w, A.Res_LoadCombination_BucklingSensitivities, o.BucklingSensitivityFactors);
                    break;

                case MassCombinationResult o:
                    Begin(w, ObjectType.Res_MassCombination, o);
                    R(w, A.Res_MassCombination_MassCombination, o.MassCombination);
                    R(w, A.Res_MassCombination_LoadCombination, o.LoadCombination);
                    Rs(w, A.Res_MassCombination_EigenShapes, o.EigenShapes);
                    Fs(w, A.Res_MassCombination_EigenValues, o.EigenValues);
                    break;

                case BeamResult o:
                    Begin(w, ObjectType.Res_Beam, o);
                    R(w, A.Res_Beam_Beam, o.Beam);
                    Rs(w, A.Res_Beam_LoadCombinationResults, o.LoadCombinationResults);
                    Rs(w, A.Res_Beam_MassCombinationResults, o.MassCombinationResults);
                    Ds(w, A.Res_Beam_Parameters, o.Parameters);
                    R(w, A.Res_Beam_DesignResult, o.DesignSteelBeam);
                    break;

                case PointSupportResult o:
                    Begin(w, ObjectType.Res_PointSupport, o);
                    R(w, A.Res_PointSupport_Support, o.SupportPoint);
                    Rs(w, A.Res_PointSupport_LoadCombinationResults, o.LoadCombinationResults);
                    D(w, A.Res_PointSupport_XX, o.X.X);
                    D(w, A.Res_PointSupport_XY, o.X.Y);
                    D(w, A.Res_PointSupport_XZ, o.X.Z);
                    D(w, A.Res_PointSupport_YX, o.Y.X);
                    D(w, A.Res_PointSupport_YY, o.Y.Y);
                    D(w, A.Res_PointSupport_YZ, o.Y.Z);
                    D(w, A.Res_PointSupport_ZX, o.Z.X);
                    D(w, A.Res_PointSupport_ZY, o.Z.Y);
                    D(w, A.Res_PointSupport_ZZ, o.Z.Z);
                    break;

                case PointSupportLoadCombResult o:
                    Begin(w, ObjectType.Res_PointSupportLoadComb, o);
                    R(w, A.Res_PointSupportLoadCombResult_LoadComb, o.LoadCombination);
                    R(w, A.Res_PointSupportLoadCombResult_FirstOrder, o.FirstOrder);
                    R(w, A.Res_PointSupportLoadCombResult_SecondOrder, o.SecondOrder);
                    break;

                case ReactionResult o:
                    Begin(w, ObjectType.Res_PointReaction, o);
                    D(w, A.Res_PointReaction_Fx, o.Fx);
                    D(w, A.Res_PointReaction_Fy, o.Fy);
                    D(w, A.Res_PointReaction_Fz, o.Fz);
                    D(w, A.Res_PointReaction_Mx, o.Mx);
                    D(w, A.Res_PointReaction_My, o.My);
                    D(w, A.Res_PointReaction_Mz, o.Mz);
                    break;

                case DesignSteelBeam o:
                    Begin(w, ObjectType.Des_Steel, o);
                    Rs(w, A.Des_Steel_Combination, o.Combination);
                    Fs(w, A.Des_Steel_R_Sign, o.R_Sign);
                    Es(w, A.Des_Steel_SignVer, o.SignVer);
                    Es(w, A.Des_Steel_SignForm, o.SignForm);
                    Fs(w, A.Des_Steel_R_El, o.R_El);
                    Fs(w, A.Des_Steel_R_Pure, o.R_Pure);
                    Fs(w, A.Des_Steel_R_Pure_N, o.R_Pure_N);
                    Fs(w, A.Des_Steel_R_Pure_My, o.R_Pure_My);
                    Fs(w, A.Des_Steel_R_Pure_Mz, o.R_Pure_Mz);
                    Fs(w, A.Des_Steel_R_Pure_Vy, o.R_Pure_Vy);
                    Fs(w, A.Des_Steel_R_Pure_Vz, o.R_Pure_Vz);
                    Fs(w, A.Des_Steel_R_Pure_T, o.R_Pure_T);
                    Fs(w, A.Des_Steel_R_Plast, o.R_Plast);
                    Es(w, A.Des_Steel_SignPlForm, o.SignPlForm);
                    Fs(w, A.Des_Steel_R_Cons, o.R_Cons);
                    Fs(w, A.Des_Steel_R_ShearB, o.R_ShearB);
                    Fs(w, A.Des_Steel_R_Stab, o.R_Stab);
                    Fs(w, A.Des_Steel_R_StableL, o.R_StableL);
                    Es(w, A.Des_Steel_SignSLForm, o.SignSLForm);
                    Fs(w, A.Des_Steel_R_OSRM, o.R_OSRM);
                    break;

                default:
                    // Types with no case above go through reflection, under the ObjectType value
                    // or a dynamic id taken from their serialized name.
                    WriteByReflection(w, obj);
                    break;
            }
        }

        /// <summary>
        /// The properties the reflection reader in DBDeSerializer sets: [CustomSerializedName]
        /// properties with a setter, and generic collections it adds to. Types it cannot read are
        /// left out, and so are the two guids, which every object starts with.
        /// </summary>
        private static PropertyInfo[] ReflectedProperties(Type type) => reflectedProperties.GetOrAdd(type, t => t.GetProperties()
            .Where(p => Attribute.IsDefined(p, typeof(CustomSerializedNameAttribute)) && !Attribute.IsDefined(p, typeof(DontSerialize))
                        && (p.PropertyType.IsGenericType || p.CanWrite) && ValueTypeOf(p) != AttrValueType.INVALID_VALUE
                        && !new[] { A.InstanceGuid.ToString(), A.OwnerGuid.ToString() }.Contains(CustomSerializedNameAttribute.GetSerializationName(p)))
            .ToArray());

        /// <summary>
        /// An explicit CustomSerializedValueType attribute wins. Otherwise the type decides.
        /// Generic types must be IEnumerable and are judged by their first type argument:
        /// List&lt;PlateBucklingType&gt; gives eENUMARR. A bool or an enum gives eINT, and a model
        /// object gives eGUID. Anything else gives INVALID_VALUE, and ReflectedProperties leaves
        /// that property out.
        /// </summary>
        private static AttrValueType ValueTypeOf(PropertyInfo p)
        {
            var declared = p.GetCustomAttribute<CustomSerializedValueTypeAttribute>();
            if (declared != null)
                return declared.ValueType;
            var t = p.PropertyType;
            if (t.IsGenericType)
            {
                if (!typeof(IEnumerable).IsAssignableFrom(t))
                    return AttrValueType.INVALID_VALUE;
                var e = t.GetGenericArguments()[0];
                return e == typeof(int) ? AttrValueType.eINTARR : e == typeof(float) ? AttrValueType.eFLOATARR
                    : e == typeof(double) ? AttrValueType.eDOUBLEARR : e == typeof(string) ? AttrValueType.eSTRINGARR
                    : e == typeof(Guid) || typeof(IModelObject).IsAssignableFrom(e) ? AttrValueType.eGUIDARR
                    : e.IsEnum ? AttrValueType.eENUMARR : AttrValueType.INVALID_VALUE;
            }
            return t == typeof(int) || t == typeof(bool) || t.IsEnum ? AttrValueType.eINT : t == typeof(float) ? AttrValueType.eFLOAT
                : t == typeof(double) ? AttrValueType.eDOUBLE : t == typeof(string) ? AttrValueType.eSTRING
                : t == typeof(Color) ? AttrValueType.eARGB
                : t == typeof(Guid) || typeof(IModelObject).IsAssignableFrom(t) ? AttrValueType.eGUID : AttrValueType.INVALID_VALUE;
        }

        private void WriteByReflection(ICSDBWriter w, ModelObject obj)
        {
            // Also for types that override the guids without the attribute, so that every object
            // carries them.
            Begin(w, TypeId(obj.GetType()), obj);
            // Each object is written in the order of its property array. The array is computed
            // once per type and then cached.
            foreach (var p in ReflectedProperties(obj.GetType()))
            {
                var name = CustomSerializedNameAttribute.GetSerializationName(p);
                // Properties without a unit attribute are written with Unit.noUnit.
                var unit = p.GetCustomAttribute<CustomSerializedUnitAttribute>()?.Unit ?? Unit.noUnit;
                // One reflective read per property. Writing an object therefore runs its getters.
                var value = p.GetValue(obj);
                var valueType = ValueTypeOf(p);
                // A null or non-enumerable value gives an empty sequence. Collection attributes
                // are then written as empty lists, not skipped.
                var items = (value as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
                switch (valueType)
                {
                    case AttrValueType.eINTARR: w.SerializeAttr(name, valueType, items.Cast<int>().ToList(), unit); break;
                    case AttrValueType.eFLOATARR: w.SerializeAttr(name, valueType, items.Cast<float>().ToList(), unit); break;
                    case AttrValueType.eDOUBLEARR: w.SerializeAttr(name, valueType, items.Cast<double>().ToList(), unit); break;
                    case AttrValueType.eSTRINGARR: w.SerializeAttr(name, valueType, items.Cast<string>().ToList()); break;
                    // A list of plain Guids is written as given. A list of model objects goes
                    // through Rs instead, so the referenced objects are written first.
                    case AttrValueType.eGUIDARR when p.PropertyType.GetGenericArguments()[0] == typeof(Guid):
                        w.SerializeAttr(name, valueType, items.Cast<Guid>().ToList()); break;
                    case AttrValueType.eGUIDARR: Rs(w, name, items.Cast<IModelObject>()); break;
                    case AttrValueType.eENUMARR:
                        // The enum type is known only at run time, so a List of that exact type is
                        // built to carry it into the schema.
                        var elementType = p.PropertyType.GetGenericArguments()[0];
                        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                        foreach (var item in items)
                            list.Add(item);
                        // SerializeAttr's generic overload on ICSDBWriter is bound to the element
                        // type and called by reflection.
                        typeof(ICSDBWriter).GetMethods().Single(m => m.IsGenericMethodDefinition).MakeGenericMethod(elementType)
                            .Invoke(w, new object[] { name, valueType, list });
                        break;
                    // A Guid property is written as is. A model-object property goes through R, so
                    // its target is written first.
                    case AttrValueType.eGUID when value is Guid guid: w.SerializeAttr(name, valueType, guid); break;
                    case AttrValueType.eGUID: R(w, name, (IModelObject)value); break;
                    case AttrValueType.eSTRING: w.SerializeAttr(name, valueType, (string)value); break;
                    case AttrValueType.eARGB: w.SerializeAttr(name, valueType, (Color)value); break;
                    default:
                        // A bool or enum keeps its own overload. Ints, floats and doubles are all
                        // converted to double and written with the property's unit.
                        if (value is bool b) w.SerializeAttr(name, valueType, b);
                        else if (value is Enum e) w.SerializeAttr(name, valueType, e);
                        else w.SerializeAttr(name, valueType, Convert.ToDouble(value), unit);
                        break;
                }
            }
        }
        #endregion

        #region ISerializer
        /// <summary>
        /// Every typed overload ends in Add. The overloads exist so that each model object's
        /// Serialize can pick the one for its own type.
        /// </summary>
        public void Serialize(ModelObject obj) => Add(obj);
        public void Serialize(Style style) => Add(style);
        public void Serialize(Layer layer) => Add(layer);
        public void Serialize(DocPicture picture) => Add(picture);
        public void Serialize(Node vector3d) => Add(vector3d);
        public void Serialize(CoordinateSystem cSCoordinateSystem) => Add(cSCoordinateSystem);
        public void Serialize(Line cSLine) => Add(cSLine);
        public void Serialize(Arc cSArc) => Add(cSArc);
        public void Serialize(Polygon cSPolygon) => Add(cSPolygon);
        public void Serialize(Section cSSection) => Add(cSSection);
        public void Serialize(NorroRex.ModelObjects.Sections.SectionMacro sectionMacro) => Add(sectionMacro);
        public void Serialize(SectionItem sectionItem) => Add(sectionItem);
        public void Serialize(SectionDesignParam_Steel sectionDesignParam_Steel) => Add(sectionDesignParam_Steel);
        public void Serialize(SecDraft_Section sectionItem) => Add(sectionItem);
        /// <summary>
        /// Reached from SecDraft_PlateSegment.Serialize. The plate segment's case in Write then
        /// writes its edge first.
        /// </summary>
        public void Serialize(SecDraft_PlateSegment sectionItem) => Add(sectionItem);
        public void Serialize(SecDraft_IntermediateStiffener intermediateStiffener) => Add(intermediateStiffener);
        public void Serialize(SecDraft_EdgeStiffener edgeStiffener) => Add(edgeStiffener);
        public void Serialize(SecDraft_DesignStiffener designStiffener) => Add(designStiffener);
        public void Serialize(RolledConnection rolledConnection) => Add(rolledConnection);
        public void Serialize(Steel steel) => Add(steel);
        public void Serialize(CoatedSteel coatedSteel) => Add(coatedSteel);
        public void Serialize(Rebar rebar) => Add(rebar);
        public void Serialize(Concrete concrete) => Add(concrete);
        public void Serialize(Release cSRelease) => Add(cSRelease);
        public void Serialize(Beam cSBeam) => Add(cSBeam);
        public void Serialize(Plate Plate) => Add(Plate);
        public void Serialize(Support support) => Add(support);
        public void Serialize(SupportPoint supportPoint) => Add(supportPoint);
        public void Serialize(SupportEdge SupportEdge) => Add(SupportEdge);
        public void Serialize(SupportPlate SupportPlate) => Add(SupportPlate);
        public void Serialize(Link link) => Add(link);
        public void Serialize(RigidBody rigidBody) => Add(rigidBody);
        public void Serialize(Diaphragm diaphragm) => Add(diaphragm);
        public void Serialize(StructuralGroup structuralGroup) => Add(structuralGroup);
        public void Serialize(LoadGroupData loadGroup) => Add(loadGroup);
        public void Serialize(LoadCase loadCase) => Add(loadCase);
        public void Serialize(NodeLoad nodeForce) => Add(nodeForce);
        public void Serialize(LineLoad lineLoad) => Add(lineLoad);
        public void Serialize(LoadTransferSurface loadTransferSurface) => Add(loadTransferSurface);
        public void Serialize(SurfaceLoad plateLoad) => Add(plateLoad);
        public void Serialize(LoadCombination loadCombination) => Add(loadCombination);
        public void Serialize(LoadCombItem loadCombItem) => Add(loadCombItem);
        public void Serialize(MassDirection massDirection) => Add(massDirection);
        public void Serialize(MassGroup massGroup) => Add(massGroup);
        public void Serialize(MassCase massCase) => Add(massCase);
        public void Serialize(MassCombination massCombination) => Add(massCombination);
        public void Serialize(MassCombItem massCombItem) => Add(massCombItem);
        public void Serialize(HaunchedMember haunchedMember) => Add(haunchedMember);
        public void Serialize(TaperedMember taperedMember) => Add(taperedMember);
        public void Serialize(CompositeParams compositeParams) => Add(compositeParams);
        public void Serialize(Rebar_Longitudinal rebar) => Add(rebar);
        public void Serialize(Rebar_Transverse rebar) => Add(rebar);
        public void Serialize(ConcreteBeamParams concreteBeamParams) => Add(concreteBeamParams);
        public void Serialize(PurlinSupportZone purlinSupportZone) => Add(purlinSupportZone);
        public void Serialize(PurlinJoint purlinJoint) => Add(purlinJoint);
        public void Serialize(PurlinJointPlace purlinJointPlace) => Add(purlinJointPlace);
        public void Serialize(PurlinLine purlinLine) => Add(purlinLine);
        public void Serialize(PurlinLinePlace purlinLinePlace) => Add(purlinLinePlace);
        public void Serialize(ElasticDiagram elasticDiagram) => Add(elasticDiagram);
        /// <summary>
        /// Types without a case in Write still enter here, and Write sends them to
        /// WriteByReflection.
        /// </summary>
        public void Serialize(SectionGroupColdFormed sectionGroupColdFormed) => Add(sectionGroupColdFormed);
        #endregion

        /// <summary>
        /// Two different objects that carry the same guid, which a model can not hold both of.
        /// </summary>
        public class DifferentObjectsWithSameGUIDException : Exception
        {
            /// <summary>
            /// The guid that both objects carry.
            /// </summary>
            public Guid Guid { get; }

            /// <summary>
            /// The message includes the shared guid.
            /// </summary>
            public DifferentObjectsWithSameGUIDException(Guid guid) : base($"Different objects have the same guid {guid}.") => Guid = guid;
        }
    }
}
