/*
 * Rebuilds a model object from a stored CSDB record. Deserialize reads the record's type id, looks
 * up its schema description, and then picks one of three paths: a hand-written function that the
 * caller supplies for that ObjectType (such as the Style, Layer, settings, point and matrix
 * readers below), a deserializer built by reflection from [CustomSerializedName] properties and
 * registered by name, or a generic ObjProxy. The reflection deserializers and the property
 * converters sit in shared static tables. Converters must be registered before their target type
 * is added, because they are looked up only once, when the deserializer is built. The reflection
 * and hand-written paths walk the schema's attribute list in order and keep any attribute they do
 * not handle as a dynamic attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Errors;
using DalraVan.Serialization.SerializationAtrributes;
using DalraVan.Util.Other;

namespace DalraVan.Serialization {
    public partial class DBDeSerializer {
        /// <summary>
        /// Dispatches one record to a deserializer. The caller's table, keyed by ObjectType, wins
        /// first. Next comes a reflection deserializer registered under the schema entry's ObjType
        /// name. Anything else becomes an ObjProxy.
        /// </summary>
        public ModelObject Deserialize(ICSDBReader reader, CSDBSchema schema, BasicErrorHandler errorHandler, IReadOnlyDictionary<ObjectType, KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>> deserializerFuncs) {
            // The type id is read through a descriptor that names no real attribute, as an int
            // with no unit. It comes before any other attribute because it selects the schema
            // entry that decides how the rest is read.
            var typeIdAttr = new AttrDesc(AttributeName.INVALID_ATTR, AttrValueType.eINT, Unit.noUnit);
            var typeId = reader.GetInt32(typeIdAttr);
            // Fixed schema descriptions take precedence over dynamic ones that use the same id.
            DynamicObjDesc schemaType = schema.ObjDescs.ContainsKey(typeId) ? (DynamicObjDesc)schema.ObjDescs[typeId] : schema.DynamicSchema.TypeIDtoName[typeId];

            ModelObject newObj = null;
            // Only entries that are ObjDesc carry an ObjectType, so purely dynamic descriptions
            // never reach the caller's function table even if a matching ObjectType exists there.
            if ((schemaType is ObjDesc) && deserializerFuncs.TryGetValue(((ObjDesc)schemaType).ObjectType, out var getterAndDeserializer)) // It is debatable whether to implement serialization of some types as custom objects or through DynamicObj and automatic serialization in the end it does not really mater.
            {
                newObj = getterAndDeserializer.Value.Invoke(reader, (ObjDesc)schemaType, errorHandler);
            } else if (DynamicDeserializers.ContainsKey(schemaType.ObjType)) {
                newObj = DynamicDeserializers[schemaType.ObjType].Invoke(reader, schemaType, errorHandler);
            } else {
                // Fallback for types with no registered deserializer: the object is kept as a
                // generic proxy built from the dynamic schema, and the reader's context is passed
                // along with it.
                newObj = DeserializeDynamicObject(reader, schema.DynamicSchema, schemaType, errorHandler, reader.DeserializationContext);
            }

            return newObj;
        }

        /// <summary>
        /// The registry consulted by Deserialize, exposed read-only. Entries are added only through
        /// AddDeserializationTarget.
        /// </summary>
        public static IReadOnlyDictionary<string, Func<ICSDBReader, DynamicObjDesc, BasicErrorHandler, ModelObject>> DynamicDeserializers {
            get { return _dynamicDeserializers; }
        }

        /// <summary>
        /// Function used for converting from the stored serialization type to the deserialization target type. For discription see "AddDeserializationTarget"
        /// </summary>
        public static void AddPropertyConverter<T, Q, R>(string propertyName, Func<Q, R> converter) {
            // T is the owning model type, Q is the stored type the reader produces, and R is the
            // property type. If propertyName is not a public property of T, GetProperty returns
            // null and the next check fails.
            var prop = typeof(T).GetProperty(propertyName);

            // The converter's declared return type must equal the property type exactly; a subtype
            // or an assignable type is rejected. For example, a Func<int, MyEnum> can be
            // registered only for a property declared as MyEnum.
            var converterReturnType = converter.GetMethodInfo().ReturnType;
            if (prop.PropertyType != converterReturnType) {
                throw new ApplicationException($"The converter method return value of {converterReturnType} does not match {prop.PropertyType} for the property {propertyName} on type {typeof(T)}");
            }

            // The converter is keyed by PropertyInfo, and BuildDynamicDeserializerMethod reads it
            // while building. A converter registered after its type has been added therefore has
            // no effect on that type.
            _propertyConverters.Add(prop, converter);
        }

        public static void AddDeserializationTarget<T>() where T : ModelObject
        {
            AddDeserializationTarget(typeof(T));
        }
        
        /// <summary>
        /// Adds the given Type as a possible target for deserialisation. 
        /// Be aware the names must be unique for each type.
        /// </summary>
        private static void AddDeserializationTarget(Type target) {
            // The serialization name becomes the registry key and must match the ObjType names
            // stored in schemas.
            var name = CustomSerializedNameAttribute.GetSerializationName(target);
            if (_dynamicDeserializers.ContainsKey(name)) {
                // Rejected before anything is built, so a second registration of the same name
                // leaves the first deserializer in place.
                throw new ApplicationException("Error, the name " + name + " passed in with type " + target.FullName + " is already used.");
            }
            
            //Get the expression to deserialize the type
            var deserializer = BuildDynamicDeserializerMethod(target);


            // From here on, Deserialize routes every record whose ObjType equals this name to the
            // new deserializer.
            _dynamicDeserializers.Add(name, deserializer);
        }

        /// <summary>
        /// Builds the necessary datastructures to deserialize the given type and returns a method that pushes a concrete instance 
        /// built from the deserialized data.
        /// To allow different setters ot eg collections, that might not have "add" but contain an "Insert"(or multiple others)multiple deserializers are build, one for each possible name
        /// </summary>
        public static Func<ICSDBReader, DynamicObjDesc, BasicErrorHandler, ModelObject> BuildDynamicDeserializerMethod(Type targetType) {
            // Returns a closure that holds one name-to-action table, built once here and reused
            // for every object of this type.
            var targetTypeName = targetType.Name;
            // [CustomSerializedName] properties: generic ones are collections to add to, the others
            // need a setter.
            var serializedProperties = targetType.GetProperties().Where(p => Attribute.IsDefined(p, typeof(CustomSerializedNameAttribute)) && !p.PropertyType.IsGenericType && p.CanWrite);
            // CanWrite is not required for collections, because they are filled through an adder
            // on the existing instance. The constructor must therefore leave them non-null.
            var serializedCollections = targetType.GetProperties().Where(p => Attribute.IsDefined(p, typeof(CustomSerializedNameAttribute)) && p.PropertyType.IsGenericType);

            var deserializers = new Dictionary<string, Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler>>();

            foreach (var singleProp in serializedProperties) {
                var serializationName = CustomSerializedNameAttribute.GetSerializationName(singleProp);

                // The setter takes the target object and the boxed value.
                var setter = DynamicMethodUtil.BuildSetter(targetType, singleProp);

                // Placeholder only; every branch below replaces it.
                Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler> deserializer = (_, __, ___, ____) => throw new NotImplementedException("Unknown deserialization type");

                var propertyTargetType = singleProp.PropertyType;
                // When a converter exists, the value is read as the converter's parameter type and
                // then converted before it is set. For example, a converter from int to MyEnum
                // makes the chain below pick GetInt32, and the int is passed through the converter
                // into the MyEnum property.
                if (_propertyConverters.ContainsKey(singleProp)) {
                    var originalSetter = setter;
                    var converter = _propertyConverters[singleProp].GetMethodInfo();

                    // The first parameter of the converter is the stored type Q, so type selection
                    // works on what the reader supplies rather than on the property's own type.
                    propertyTargetType = converter.GetParameters()[0].ParameterType;

                    // The converter is invoked by reflection on the registered delegate's target,
                    // so both static methods and lambdas work here.
                    setter = (a, b) => originalSetter(a, converter.Invoke(_propertyConverters[singleProp].Target, new[] { b }));
                }

                // The checks run in order and ask whether a value of the reader's type can be
                // assigned to the property. A property of type object therefore matches the int
                // branch first and is read with GetInt32.
                if (propertyTargetType.IsAssignableFrom(typeof(int))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetInt32(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(float))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetFloat(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(double))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetDouble(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(Color))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetColor(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(bool))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetBool(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(Guid))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetGuid(attr)); };
                } else if (propertyTargetType.IsAssignableFrom(typeof(string))) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetString(attr)); };
                } else if (typeof(IModelObject).IsAssignableFrom(propertyTargetType)) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetObject(attr, errorHandler)); };
                } else if (typeof(IEnumerable<IModelObject>).IsAssignableFrom(propertyTargetType)) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetObjectEnumerable(attr, errorHandler)); };
                } else if (typeof(Enum).IsAssignableFrom(propertyTargetType)) {
                    deserializer = (propObj, reader, attr, errorHandler) => { setter(propObj, reader.GetEnum(attr, errorHandler, propertyTargetType)); };
                } else {
                    // An unsupported single type does not fail at build time. The returned action
                    // throws only when a record actually contains that attribute.
                    deserializer = (_, __, ___, ____) => throw new NotImplementedException($"Unknown or unimplemented type: {propertyTargetType}. Can not build deserializer for: {targetTypeName} - {serializationName}");
                }

                // Two properties that map to the same serialization name would make dispatch
                // ambiguous, so building fails.
                if (deserializers.ContainsKey(serializationName)) {
                    throw new ApplicationException("There are more property with the same name or custom name '" + serializationName + "' in the " + targetTypeName + " class. ");
                }
                deserializers.Add(serializationName, deserializer);
            }

            foreach (var singleCollection in serializedCollections) {
                var serializationName = CustomSerializedNameAttribute.GetSerializationName(singleCollection);
                // Only the first generic argument is used, as the element type. For a List<Guid>,
                // elements are read with GetGuid.
                var collectionElementType = singleCollection.PropertyType.GetGenericArguments()[0];

                //build the adder helper method
                var adder = typeof(DynamicMethodUtil).GetMethod("BuildAdder").GetGenericMethodDefinition().MakeGenericMethod(collectionElementType).Invoke(null, new object[] { targetType, singleCollection });
                var collectionAdder = adder as Action<object, object>; // add needs to be present for all supported collections. it is possible to add dummy versions

                Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler> deserializer = (_, __, ___, ____) => throw new NotImplementedException("Unknown deserialization type");

                //convert types if necessary

                if (_propertyConverters.ContainsKey(singleCollection)) {
                    var originalAdder = collectionAdder;
                    var converter = _propertyConverters[singleCollection].GetMethodInfo();
                    // As with single properties, elements are read in the converter's input type
                    // and converted before they are added.
                    collectionElementType = converter.GetParameters()[0].ParameterType;

                    collectionAdder = (a, b) => originalAdder(a, converter.Invoke(_propertyConverters[singleCollection].Target, new[] { b }));
                }

                if (collectionElementType.IsAssignableFrom(typeof(int))) {
                    // ForgeachItem calls the lambda once per stored item, and each item is read
                    // and added in turn. An empty stored collection adds nothing and leaves the
                    // existing contents unchanged.
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetInt32(val))); };
                } else if (collectionElementType.IsAssignableFrom(typeof(float))) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetFloat(val))); };
                } else if (collectionElementType.IsAssignableFrom(typeof(double))) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetDouble(val))); };
                } else if (collectionElementType.IsAssignableFrom(typeof(Guid))) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetGuid(val))); };
                } else if (collectionElementType.IsAssignableFrom(typeof(string))) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetString(val))); };
                } else if (typeof(IModelObject).IsAssignableFrom(collectionElementType)) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetObject(val, errorHandler))); };
                } else if (typeof(Enum).IsAssignableFrom(collectionElementType)) {
                    deserializer = (collectionObj, reader, attr, errorHandler) => { reader.ForgeachItem(attr, val => collectionAdder(collectionObj, reader.GetEnum(val, errorHandler, collectionElementType))); };
                } else {
                    // Unlike single properties, an unsupported element type fails immediately,
                    // when the type is registered.
                    throw new NotImplementedException($"The property type: {singleCollection.PropertyType} is not implemented.");
                }


                // Dictionary.Add throws if a collection shares a serialization name with a
                // property or with another collection.
                deserializers.Add(serializationName, deserializer);
            }

            // The deserializer table and the target type are captured, so each call only creates
            // the object and dispatches its attributes.
            return (reader, objDesc, errorHandler) => DeserializeBasedOnReflection(reader, objDesc, errorHandler, deserializers, targetType);
        }

        private static Action<T> CreateAdder<T>(Action<object, object> collectionAdder, object targetObj) where T : Enum // needed to build up a lamba capturing correct values (closuer!) DO not remove any arguments, they are used to get compile time data
        {
            // Binds the target object so that the returned action needs only the element.
            return (element => collectionAdder(targetObj, element));
        }

        public static ModelObject DeserializeBasedOnReflection(ICSDBReader reader, DynamicObjDesc schema, BasicErrorHandler errorHandler, Dictionary<string, Action<object, ICSDBReader, DynamicAttrDesc, IErrorHandler>> propertyDeserializers, Type targetType) {
            // The target type needs a public parameterless constructor; its collection properties
            // must already be initialised there.
            var newModelObject = (ModelObject)targetType.GetConstructor(Type.EmptyTypes).Invoke(null);

            var proxy = new DynamicProxy(targetType);
            // Errors raised while reading attributes are reported through this handler, which ties
            // them to this proxy and schema.
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            // Attributes are applied in schema order. A property with no attribute in the record
            // keeps the value set by the constructor.
            foreach (var attr in schema.AttrDescList) {
                if (propertyDeserializers.ContainsKey(attr.AttrName)) {
                    try {
                        // Single properties are set and collections are appended to, both directly
                        // on the new instance.
                        propertyDeserializers[attr.AttrName](newModelObject, reader, attr, specificErrorHandler);
                    } catch (NullReferenceException e) {
                        // The usual cause is a collection property left null by the constructor,
                        // so the adder has nothing to add to.
                        throw new ApplicationException("NullReference expection while deserializing " + attr.AttrName + " make sure it is initialized to a collection", e);
                    }
                } else {
                    // Attributes with no matching property are stored under their name, so data
                    // the class does not model stays on the object.
                    newModelObject.DynamicAttrs.Add(attr.AttrName, reader.GetDynamicAttr(attr));
                }
            }

            // The result of the base error handler's check on the finished object is returned in
            // place of the new instance.
            return errorHandler.TryDeserializingDynamic(newModelObject, schema);
        }

        private static Diff.DiffProxy.ObjProxy DeserializeDynamicObject(ICSDBReader reader, Diff.DynamicSchema schema, DynamicObjDesc objDesc, BasicErrorHandler errorHandler, Dictionary<Guid, IModelObject> context) {
            // The reader's context, a map from Guid to model object, is handed to the proxy
            // together with the dynamic schema.
            var proxy = Diff.DiffProxy.ObjProxy.InitFromReader(schema, objDesc, reader, context);
            return proxy;
        }

        /// <summary>
        /// The InstanceGuid attribute fills the instance guid and OwnerGuid the owner guid.
        /// Everything unrecognised is kept as a dynamic attribute.
        /// </summary>
        private static void DeserializeCommonAttribs(ICSDBReader reader, IDeserializationProxy proxy, DynamicAttrDesc attr) {
            // Called from the default branch of each hand-written reader below once its own
            // attributes have been ruled out.
            switch (attr.AttributeName) {
                case AttributeName.InstanceGuid:
                    proxy.InstanceGuid = reader.GetGuid(attr);
                    break;

                case AttributeName.OwnerGuid:
                    proxy.OwnerGuid = reader.GetGuid(attr);
                    break;

                default:
                    // Keyed by attribute name, with the value read in the generic dynamic form.
                    proxy.DynamicAttrs.Add(attr.AttrName, reader.GetDynamicAttr(attr));
                    break;
            }
        }

        private static void DeserializeLayeredCommonAttribs<T>(ICSDBReader reader, ModelObject.CSModelObjectLayeredProxy<T> proxy, DynamicAttrDesc attr, IErrorHandler errorHandler) where T : ModelObjectWithLayer
        {
            // For layered objects, LayerID is resolved to a layer reference through the error
            // handler. All other attributes fall back to the common handling.
            if (attr.AttributeName == AttributeName.LayerID) {
                proxy.Layer = reader.GetObject<ILayer>(attr, errorHandler);
            } else {
                DeserializeCommonAttribs(reader, proxy, attr);
            }
        }

        #region ModelObj

      
        /// <summary>
        /// Fills a Style proxy from the record's attributes in schema order, then builds the Style
        /// from the proxy. Attributes missing from the record keep the proxy's defaults.
        /// </summary>
        public static Style DeserializeStyle(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Style.DeserializationProxy();
            // The wrapping handler links any reported error to this proxy and schema. It is used
            // both for the enum reads and for the final build.
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList) {
                switch (attr.AttributeName) {
                    //STYLE
                    case AttributeName.STYLE_Diffuse:
                        proxy.Color = reader.GetColor(attr);
                        break;

                    case AttributeName.STYLE_LineType:
                        proxy.LineType = reader.GetInt32(attr);
                        break;

                    case AttributeName.STYLE_LineWidth:
                        proxy.LineWidth = reader.GetFloat(attr);
                        break;

                    case AttributeName.STYLE_Transparency:
                        proxy.Transparency = reader.GetFloat(attr);
                        break;

                    case AttributeName.STYLE_ForObj:
                        // Both enum attributes go through the error handler, so an enum value that
                        // cannot be read is reported there.
                        proxy.ForObjType = reader.GetEnum<ObjectType>(attr, specificErrorHandler);
                        break;

                    case AttributeName.STYLE_ByAttrib:
                        proxy.ByAttrib = reader.GetEnum<AttributeName>(attr, specificErrorHandler);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The Style is created only after all attributes have been read, which lets the proxy
            // see the whole record at once.
            return proxy.Deserialize(specificErrorHandler);
        }

        
        /// <summary>
        /// Same pattern as DeserializeStyle: read into a proxy, keep unknown attributes, then build
        /// the Layer.
        /// </summary>
        public static Layer DeserializeLayer(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Layer.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList) {
                switch (attr.AttributeName) {
                    //LAYER
                    case AttributeName.LAYER_Name:
                        proxy.Name = reader.GetString(attr);
                        break;

                    case AttributeName.LAYER_Visible:
                        proxy.Visible = reader.GetBool(attr);
                        break;

                    case AttributeName.LAYER_Locked:
                        proxy.Locked = reader.GetBool(attr);
                        break;

                    case AttributeName.LAYER_UseTypeStyle:
                        proxy.UseTypeStyle = reader.GetBool(attr);
                        break;

                    case AttributeName.StyleID:
                        // StyleID holds a reference, which is resolved to a Style object instead
                        // of being copied as a value.
                        proxy.Style = reader.GetObject<Style>(attr, specificErrorHandler);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        
        /// <summary>
        /// Same proxy pattern for the global settings, with the self-weight case read as a
        /// reference to a load case.
        /// </summary>
        public static GlobalSettingsObject DeserializeGlobalSettingsObj(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new GlobalSettingsObject.DeserializationProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);

            foreach (var attr in schema.AttrDescList) {
                switch (attr.AttributeName) {
                    //GLOBAL
                    case AttributeName.GLOBAL_SelfWeightCaseID:
                        // The load case is resolved by reference through the error handler.
                        proxy.SelfWeightCase = reader.GetObject<ModelObjects.Load.LoadCase>(attr, specificErrorHandler);
                        break;
                    case AttributeName.GLOBAL_Buckling_LimitEigenVal:
                        proxy.EigenValueLimit = reader.GetDouble(attr);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        /// <summary>
        /// Reads a point into a Node proxy. It uses the layered fallback, so LayerID is resolved as
        /// well as the common guids.
        /// </summary>
        public static Node DeserializeCSPoint(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new Node.CSPoint3dProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList) {
                switch (attr.AttributeName) {
                    //POINT3D
                    case AttributeName.POINT_X:
                        proxy.X = reader.GetDouble(attr);
                        break;

                    case AttributeName.POINT_Y:
                        proxy.Y = reader.GetDouble(attr);
                        break;

                    case AttributeName.POINT_Z:
                        proxy.Z = reader.GetDouble(attr);
                        break;

                    default:
                        // T is Node here, matching the layered proxy type.
                        DeserializeLayeredCommonAttribs<Node>(reader, proxy, attr, specificErrorHandler);
                        break;
                }
            }
            return proxy.Deserialize(specificErrorHandler);
        }

        
        /// <summary>
        /// Each of the twelve MATRIX_ attributes fills the proxy field with the same suffix. Unlike
        /// the point reader, the fallback is the non-layered common handling, so a LayerID here is
        /// kept as a dynamic attribute.
        /// </summary>
        public static CoordinateSystem DeserializeCSMatrix(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new CoordinateSystem.CSMatrixProxy();
            var specificErrorHandler = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList) {
                switch (attr.AttributeName) {
                    //MATRIX
                    case AttributeName.MATRIX_XX:
                        proxy.Xx = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_XY:
                        proxy.Xy = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_XZ:
                        proxy.Xz = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_YX:
                        proxy.Yx = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_YY:
                        proxy.Yy = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_YZ:
                        proxy.Yz = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_ZX:
                        proxy.Zx = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_ZY:
                        proxy.Zy = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_ZZ:
                        proxy.Zz = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_OX:
                        proxy.Ox = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_OY:
                        proxy.Oy = reader.GetDouble(attr);
                        break;

                    case AttributeName.MATRIX_OZ:
                        proxy.Oz = reader.GetDouble(attr);
                        break;

                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The CoordinateSystem is built from whichever components were present; any that were
            // absent keep the proxy's defaults.
            return proxy.Deserialize(specificErrorHandler);
        }


        #endregion
    }
}
