/*
 * Builds the static lookup tables the deserializer relies on, once, when the class is first used.
 * The static constructor walks every ObjectType value and pairs each type that has a reading
 * method with that method and the method's declared return type, then publishes the result as
 * CurrentDeserializerFunctions. It then scans loaded assemblies for concrete ModelObject types
 * that have a parameterless constructor, builds one instance of each, and passes each type to
 * AddDeserializationTarget. Any exception thrown during this work stops the class from
 * initializing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalraVan.ModelObjects.General;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Errors;

namespace DalraVan.Serialization {
    public partial class DBDeSerializer {

        /// <summary>
        /// Static lookup keyed by string, holding functions that take a reader, a DynamicObjDesc
        /// and an error handler and return a ModelObject. As a static readonly field it is created
        /// once and shared by every use of the class.
        /// </summary>
        private static readonly Dictionary<string, Func<ICSDBReader, DynamicObjDesc, BasicErrorHandler, ModelObject>>
            _dynamicDeserializers = new Dictionary<string, Func<ICSDBReader, DynamicObjDesc, BasicErrorHandler, ModelObject>>();

        /// <summary>
        /// Static map from a PropertyInfo to an untyped Delegate, created once and shared across
        /// the class; a caller has to cast the Delegate to its concrete type before invoking it.
        /// </summary>
        private static readonly Dictionary<PropertyInfo, Delegate> _propertyConverters
            = new Dictionary<PropertyInfo, Delegate>();

        /// <summary>
        /// Get-only and assigned only in the static constructor, so its contents are fixed once
        /// type initialization ends. Each ObjectType key holds the return type of its reading
        /// method and the function itself; ObjectType values with no reading method have no key, so
        /// a lookup for them finds nothing.
        /// </summary>
        public static IReadOnlyDictionary<ObjectType, KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>>
            CurrentDeserializerFunctions { get; }
        /// <summary>
        /// Runs once, before the first access to any static member or the first instance. If
        /// anything in it throws, later uses of DBDeSerializer throw TypeInitializationException.
        /// </summary>
        static DBDeSerializer() {
            var d = new Dictionary<ObjectType, KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>>();
            // Enum.GetValues returns a value for each declared name. If two names shared one
            // underlying value and that value had a reader, the second d.Add would throw
            // ArgumentException for the repeated key.
            foreach (ObjectType type in Enum.GetValues(typeof(ObjectType))) {
                // Reset to null on each pass. Cases that only break, and values that no case
                // matches (the switch has no default), leave it null, and the check after the
                // switch then skips them.
                Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject> f = null;
                switch (type) {
                    case ObjectType.LINK:
                        // Method-group conversion binds the named static reader. Its declared
                        // return type may be a subclass of ModelObject, and that subclass is what
                        // goes into the entry.
                        f = DeserializeLink;
                        break;

                    case ObjectType.STYLE:
                        f = DeserializeStyle;
                        break;

                    case ObjectType.LAYER:
                        f = DeserializeLayer;
                        break;

                    case ObjectType.GLOBAL:
                        f = DeserializeGlobalSettingsObj;
                        break;

                    case ObjectType.DOC_PICTURE:
                        f = DeserializeDocPicture;
                        break;

                    case ObjectType.POINT:
                        f = DeserializeCSPoint;
                        break;

                    case ObjectType.LINE:
                        f = DeserializeCSLine;
                        break;

                    case ObjectType.CIRCLEARC:
                        f = DeserializeCSArc;
                        break;

                    case ObjectType.MATRIX:
                        f = DeserializeCSMatrix;
                        break;

                    case ObjectType.POLYGON:
                        f = DeserializeCSPolygon;
                        break;

                    case ObjectType.SECTIONMACRO:
                        f = DeserializeSectionMacro;
                        break;

                    case ObjectType.SECDRAFT_PLATE_SEGMENT:
                        f = DeserializeSecDraftPlateSegment;
                        break;

                    case ObjectType.SECDRAFT_INTERMEDIATE_STIFFENER:
                        f = DeserializeSecDraftIntermediateStiffener;
                        break;

                    case ObjectType.SECDRAFT_EDGE_STIFFENER:
                        f = DeserializeSecDraftEdgeStiffener;
                        break;

                    case ObjectType.SECTIONDESIGNPARAM_STEEL:
                        f = DeserializeSectionDesignParam_Steel;
                        break;

                    case ObjectType.SECDRAFT_DESIGN_STIFFENER:
                        f = DeserializeSecDraftDesignStiffener;
                        break;

                    case ObjectType.SECDRAFT_SECTION:
                        f = DeserializeSecDraft_Section;
                        break;

                    case ObjectType.SECTIONITEM:
                        f = DeserializeSectionItem;
                        break;

                    case ObjectType.SECDRAFT_ROLLED_CONNECTION:
                        f = DeserializeRolledConnection;
                        break;

                    case ObjectType.SECTION:
                        f = DeserializeCSSection;
                        break;

                    case ObjectType.ELASTICDIAGRAM:
                        f = DeserializeElasticDiagram;
                        break;

                    case ObjectType.SUPPORT:
                        f = DeserializeSupport;
                        break;

                    case ObjectType.RELEASE:
                        f = DeserializeCSRelease;
                        break;

                    case ObjectType.STRUCTURAL_MEMBER:
                        f = DeserializeBeam;
                        break;

                    case ObjectType.LOADGROUP:
                        f = DeserializeLoadGroup;
                        break;

                    case ObjectType.LOADCASE:
                        f = DeserializeLoadCase;
                        break;

                    case ObjectType.PLATEFORCE:
                        f = DeserializePlateLoad;
                        break;

                    case ObjectType.LOADCOMBINATION:
                        f = DeserializeLoadCombination;
                        break;

                    case ObjectType.LOADCOMB_ITEM:
                        f = DeserializeLoadCombItem;
                        break;

                    case ObjectType.SUPPORT_POINT:
                        f = DeserializeSupportPoint;
                        break;

                    case ObjectType.STRUCTURAL_RIGIDBODY:
                        f = DeserializeRigidBody;
                        break;

                    case ObjectType.MASSDIRECTION:
                        f = DeserializeMassDirection;
                        break;

                    case ObjectType.MASSGROUP:
                        f = DeserializeMassGroup;
                        break;

                    case ObjectType.MASSCASE:
                        f = DeserializeMassCase;
                        break;

                    case ObjectType.MASSCOMBINATION:
                        f = DeserializeMassCombination;
                        break;

                    case ObjectType.MASSCOMB_ITEM:
                        f = DeserializeMassCombItem;
                        break;

                    case ObjectType.Res_Displacement:
                        f = DeserializeDisplacementResult;
                        break;

                    case ObjectType.Res_InternalForce:
                        f = DeserializeForceResult;
                        break;

                    case ObjectType.Res_LoadCombination:
                        f = DeserializeLoadCombResult;
                        break;

                    case ObjectType.Res_MassCombination:
                        f = DeserializeMassCombResult;
                        break;

                    case ObjectType.Res_Beam:
                        f = DeserializeBeamResult;
                        break;

                    case ObjectType.Res_PointSupport:
                        f = DeserializePointSupportResult;
                        break;

                    case ObjectType.Res_PointSupportLoadComb:
                        f = DeserializePointSupportLoadCombResult;
                        break;

                    case ObjectType.Res_PointReaction:
                        f = DeserializePointReaction;
                        break;

                    case ObjectType.Des_Steel:
                        f = DeserializeDesignSteel;
                        break;

                    case ObjectType.NODEFORCE:
                        f = DeserializeNodeLoad;
                        break;

                    case ObjectType.INVALID_OBJ:
                        // INVALID_OBJ still gets an entry, so a lookup for it succeeds, but
                        // calling the function throws ApplicationException every time. The
                        // lambda's return type is ModelObject, so that is the type recorded in its
                        // entry.
                        f = ((r, o, eh) => {
                            throw new ApplicationException("You can not deserialize an invalid object!");
                        });
                        break;

                    // This case and each case after it down to PURLINLINE_PLACE leave f null, so
                    // none of these types gets an entry in CurrentDeserializerFunctions.
                    case ObjectType.DYNAMIC_OBJ:
                        break;
                    case ObjectType.SYS_Portion:
                        break;
                    case ObjectType.SYS_PortionFolder:
                        break;
                    case ObjectType.SYS_Model:
                        break;
                    case ObjectType.FRAMECORNERWIZARD:
                        break;
                    case ObjectType.STRUCTURAL_PLATE:
                        break;
                    case ObjectType.STRUCTURAL_DIAPHRAGM:
                        break;
                    case ObjectType.STRUCTURAL_GROUP:
                        break;
                    case ObjectType.CONCRETE_BEAM:
                        break;
                    case ObjectType.CONCRETE_BEAM_PLACE:
                        break;
                    case ObjectType.LONGITUDINAL_REBAR:
                        break;
                    case ObjectType.TRANSVERSE_REBAR:
                        break;
                    case ObjectType.STIRRUP:
                        break;
                    case ObjectType.RECTANGULARCOLUMNREINFORCEMENT:
                        break;
                    case ObjectType.CIRCULARCOLUMNREINFORCEMENT:
                        break;
                    case ObjectType.LONGITUDINALREBAR:
                        break;
                    case ObjectType.SIDELONGITUDINALREBAR:
                        break;
                    case ObjectType.SECTIONCOMPOSITE:
                        break;
                    case ObjectType.STEEL:
                        break;
                    case ObjectType.COATED_STEEL:
                        break;
                    case ObjectType.CONCRETE:
                        break;
                    case ObjectType.REBAR:
                        break;
                    case ObjectType.SUPPORT_EDGE:
                        break;
                    case ObjectType.SUPPORT_PLATE:
                        break;
                    case ObjectType.MEMBERFORCE:
                        break;
                    case ObjectType.STD_EN_NA_TerrainZone:
                        break;
                    case ObjectType.STD_EN_NA_Wind:
                        break;
                    case ObjectType.PURLINSUPPORTZONE:
                        break;
                    case ObjectType.PURLINJOINT:
                        break;
                    case ObjectType.PURLINJOINT_PLACE:
                        break;
                    case ObjectType.PURLINLINE:
                        break;
                    case ObjectType.PURLINLINE_PLACE:
                        break;
                }
                // Example: for LINE, f is DeserializeCSLine, so the entry is LINE → (declared
                // return type of DeserializeCSLine, f). For SYS_Model, f is null and no entry is
                // added.
                if (f != null) {
                    // Each entry pairs the reader with the model type its method returns. The
                    // reader itself is stored unchanged.
                    d.Add(type, new KeyValuePair<Type, Func<ICSDBReader, ObjDesc, BasicErrorHandler, ModelObject>>(
                        f.GetMethodInfo().ReturnType, f));
                }
            }
            // Assigned after the loop so the property only ever holds the complete map. Callers
            // see it through IReadOnlyDictionary and cannot add entries.
            CurrentDeserializerFunctions = d;

            // Simple name of the assembly that declares ModelObject, used to decide which loaded
            // assemblies are scanned.
            var definedIn = typeof(ModelObject).Assembly.GetName().Name;
            // Covers only assemblies already loaded into the current AppDomain when the static
            // constructor runs; assemblies loaded later are not scanned. An assembly qualifies if
            // it is the defining assembly or if it directly references that assembly by name.
            // Distinct drops any type that appears more than once. GetTypes throws
            // ReflectionTypeLoadException if a type in a qualifying assembly cannot be loaded, and
            // that exception stops initialization.
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies()
                         .Where(a => a.GetName().Name == definedIn ||
                                     a.GetReferencedAssemblies().Any(x => x.Name == definedIn)).SelectMany(a => a.GetTypes()).Distinct()) {
                // Finds a public or non-public instance constructor that takes no arguments, or
                // returns null if there is none.
                var cstr = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                // Keeps only concrete types that are ModelObject or derive from it and that have
                // that constructor. Abstract types, and types whose constructors all take
                // arguments, are skipped.
                if (typeof(ModelObject).IsAssignableFrom(type) && !type.IsAbstract && cstr != null) {
                    // Runs the constructor of each qualifying type. A constructor that throws ends
                    // the scan, and the class fails to initialize.
                    var test = (ModelObject)cstr.Invoke(null);
                    // Reached only after the instance was built without error, so each type passed
                    // to AddDeserializationTarget has a working parameterless constructor.
                    AddDeserializationTarget(type);
                }
            }
        }
    }
}
