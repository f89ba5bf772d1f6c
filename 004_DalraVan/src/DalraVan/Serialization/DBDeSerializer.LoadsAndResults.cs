/*
 * Rebuilds load cases, surface loads, load combinations, combination items and analysis result
 * objects from a record reader, guided by an object schema that lists which attributes the stored
 * record holds. Every method follows the same path: it creates the target type's
 * DeserializationProxy, wraps the shared error handler in a SpecificErrorHandler bound to that
 * proxy and schema, then walks the schema's attributes in order and copies each value onto the
 * proxy. Attributes a method does not recognise go to DeserializeCommonAttribs. Finally the
 * proxy's Deserialize builds the finished object. The result types nest: beam results reference
 * load and mass combination results, which in turn reference displacement and force results.
 */
using System;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Structural;
using NorroRex.Serialization.CSDBDeserialization;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.ModelObjects;
using DalraVan.Serialization.Desc;
using DalraVan.ModelObjects.Load;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.Serialization.Errors;
using DalraVan.ModelObjects.Result;
using DalraVan.Constants;
using DalraVan.ModelObjects.Calculation.Analysis;

namespace DalraVan.Serialization
{
    public partial class DBDeSerializer
    {
        /// <summary>
        /// Builds a LoadCase from one stored record; the result is whatever the proxy's Deserialize
        /// returns once every attribute named in the schema has been applied.
        /// </summary>
        private static LoadCase DeserializeLoadCase(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            // The proxy must exist before the error handler, because the handler is bound to this
            // proxy and reports problems against it.
            var proxy = new LoadCase.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            // Only attributes listed in the schema are read, in the schema's order; any LoadCase
            // property the schema omits keeps the proxy's own initial value.
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.StyleID:
                        // References to other stored objects go through GetObject with the
                        // specific handler, so an unresolved reference can be reported against
                        // this load case.
                        proxy.Style = reader.GetObject<Style>(attr, errHandl);
                        break;
                    case AttributeName.LOADCASE_Name:
                        // Plain scalar reads such as strings and booleans take no error handler,
                        // so any problem with them is not reported through errHandl here.
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.LOADCASE_LoadGroupID:
                        proxy.LoadGroup = reader.GetObject<LoadGroup>(attr, errHandl);
                        break;
                    case AttributeName.LOADCASE_AnalysisResultsID:
                        proxy.ResultSettings = reader.GetObject<ResultSettings>(attr, errHandl);
                        break;
                    case AttributeName.LOADCASE_ConvertToMass:
                        proxy.ConvertToMass = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCASE_CanBeFavourable:
                        proxy.CanBeFavourable = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCASE_NotMainInTransientCmb:
                        proxy.NotMainInTransientComb = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCASE_NotMainInAccidentalCmb:
                        proxy.NotMainInAccidentalComb = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCASE_Direction:
                        // Unlike most enum reads in this file, this one passes an explicit third
                        // argument, eDirection.INVALID, alongside the specific handler.
                        proxy.Direction = reader.GetEnum<eDirection>(attr, errHandl, eDirection.INVALID);
                        break;
                    case AttributeName.LOADCASE_Calculate:
                        proxy.Calculate = reader.GetBool(attr);
                        break;
                    default:
                        // Anything not specific to a load case is handed to the shared routine; it
                        // receives no error handler, so those attributes are not reported through
                        // errHandl.
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // Object construction happens only here, after the loop, so the proxy sees all
            // attribute values together before it produces the LoadCase.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Reads a surface load record into a SurfaceLoad, following the same proxy, handler and
        /// schema-loop pattern as the load case method.
        /// </summary>
        private static SurfaceLoad DeserializePlateLoad(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new SurfaceLoad.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.PLATEFORCE_Type:
                        // The surface load kind is an enum nested inside the proxy type itself,
                        // not a shared model enum.
                        proxy.Type = reader.GetEnum<SurfaceLoad.DeserializationProxy.SurfaceLoadType>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.PLATEFORCE_PolygonID:
                        proxy.Polygon = reader.GetObject<Polygon>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_MatrixID:
                        // The local coordinate system is stored as a separate object and read by
                        // reference, like the polygon above it.
                        proxy.LocalCoordSys = reader.GetObject<CoordinateSystem>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_ForceOnID:
                        // The loaded object is read through the ISurfaceLoadBearing interface, so
                        // any stored type implementing it can be the target.
                        proxy.LoadBearingObject = reader.GetObject<ISurfaceLoadBearing>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_LoadCaseID:
                        proxy.LoadCase = reader.GetObject<LoadCase>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_DirType:
                        // DirType fills DirectionType, while the DistType attribute further down
                        // fills the proxy's Direction property with an eLinearityDirection value;
                        // the two names are easy to mix up when adding cases.
                        proxy.DirectionType = reader.GetEnum<eDirectionType>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_X:
                        // X, Y and Z are read as doubles, while the three per-point load values
                        // below are read as floats.
                        proxy.X = reader.GetDouble(attr);
                        break;
                    case AttributeName.PLATEFORCE_Y:
                        proxy.Y = reader.GetDouble(attr);
                        break;
                    case AttributeName.PLATEFORCE_Z:
                        proxy.Z = reader.GetDouble(attr);
                        break;
                    case AttributeName.PLATEFORCE_MulFac:
                        // The multiplier is read as its own attribute, separate from the X, Y and
                        // Z components above.
                        proxy.Multiplier = reader.GetDouble(attr);
                        break;
                    case AttributeName.PLATEFORCE_DistType:
                        proxy.Direction = reader.GetEnum<eLinearityDirection>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_LoadDir:
                        proxy.LoadDirection = reader.GetEnum<eAxis>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_PointID_1:
                        // Point1, Point2 and Point3 correspond by number to Load1, Load2 and Load3
                        // further down, and each point is read as a Node reference.
                        proxy.Point1 = reader.GetObject<Node>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_PointID_2:
                        proxy.Point2 = reader.GetObject<Node>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_PointID_3:
                        proxy.Point3 = reader.GetObject<Node>(attr, errHandl);
                        break;
                    case AttributeName.PLATEFORCE_LoadValue_1:
                        // GetFloat is used for the three per-point values, so they come in at
                        // single precision even though the proxy may store them in a wider type.
                        proxy.Load1 = reader.GetFloat(attr);
                        break;
                    case AttributeName.PLATEFORCE_LoadValue_2:
                        proxy.Load2 = reader.GetFloat(attr);
                        break;
                    case AttributeName.PLATEFORCE_LoadValue_3:
                        proxy.Load3 = reader.GetFloat(attr);
                        break;
                    default:
                        // Unrecognised surface load attributes fall back to the common routine,
                        // the same as for load cases.
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds a LoadCombination, reading its name, type, analysis switches, counts and result
        /// settings one schema attribute at a time.
        /// </summary>
        private static LoadCombination DeserializeLoadCombination(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new LoadCombination.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.LOADCOMBINATION_Name:
                        proxy.Name = reader.GetString(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_Type:
                        // The combination type is an enum read without the explicit third argument
                        // that the operational level read below passes.
                        proxy.Type = reader.GetEnum<LoadCombinationType>(attr, errHandl);
                        break;
                    case AttributeName.LOADCOMBINATION_Generated:
                        proxy.Generated = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_Calculate:
                        proxy.Calculate = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_FirstOrder:
                        proxy.FirstOrder = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_SecondOrder:
                        proxy.SecondOrder = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_Stability:
                        proxy.Stability = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_EigenValue:
                        // EigenValue and DynamicEigenValue are switches, while EigenValueNum and
                        // DynamicEigenValueNum further down are separate 32-bit integer
                        // attributes.
                        proxy.EigenValue = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_DynamicEigenValue:
                        proxy.DynamicEigenValue = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_BucklingSensitivity:
                        proxy.BucklingSensitivity = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_ImperfectionSensitivity:
                        proxy.ImperfectionSensitivity = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_EigenValueNum:
                        // A 32-bit integer read, separate from the EigenValue switch above.
                        proxy.EigenValueNum = reader.GetInt32(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_DynamicEigenValueNum:
                        proxy.DynamicEigenValueNum = reader.GetInt32(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_ConStiffness:
                        proxy.ConStiffness = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_ConSjIniOrSjSd:
                        proxy.ConSjIniOrSjSd = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_BucklingInx:
                        // BucklingInx is stored as a 32-bit integer.
                        proxy.BucklingInx = reader.GetInt32(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_GeneratedEQRes:
                        proxy.GeneratedEQRes = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_NotionalLoad:
                        proxy.NotionalLoad = reader.GetBool(attr);
                        break;
                    case AttributeName.LOADCOMBINATION_NotionalLoadDir:
                        // The notional load direction has its own enum type and is read separately
                        // from the NotionalLoad switch above it.
                        proxy.NotionalLoadDir = reader.GetEnum<NotionalLoadDir>(attr, errHandl);
                        break;
                    case AttributeName.LOADCOMBINATION_AnalysisResultsID:
                        // Result settings are a separate stored object, read by reference like the
                        // load case's ResultSettings.
                        proxy.ResultSettings = reader.GetObject<ResultSettings>(attr, errHandl);
                        break;
                    case AttributeName.LOADCOMBINATION_OperationalLevel:
                        // OperationalLevel.Unset is passed as the explicit third argument, in the
                        // same way the load case passes eDirection.INVALID for its direction.
                        proxy.OperationalLevel = reader.GetEnum<OperationalLevel>(attr, errHandl, OperationalLevel.Unset);
                        break;
                    case AttributeName.LOADCOMBINATION_UseEffectiveSectionProperties:
                        proxy.UseEffectiveSectionProperties = reader.GetBool(attr);
                        break;
                    default:
                        // Attributes that are not specific to combinations go to the common
                        // routine without the error handler.
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Reads one item of a load combination, which links a load case to a combination and
        /// carries a numeric modifier.
        /// </summary>
        private static LoadCombItem DeserializeLoadCombItem(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new LoadCombItem.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.LOADCOMBITEM_LoadCaseID:
                        // Both ends of the link are references, so they are read through GetObject
                        // with the specific handler; the modifier needs no handler.
                        proxy.LoadCase = reader.GetObject<LoadCase>(attr, errHandl);
                        break;
                    case AttributeName.LOADCOMBITEM_LoadCombID:
                        proxy.LoadCombination = reader.GetObject<LoadCombination>(attr, errHandl);
                        break;
                    case AttributeName.LOADCOMBITEM_Modifier:
                        // The modifier is read as a double.
                        proxy.Modifier = reader.GetDouble(attr);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The proxy builds the item from whichever of the three attributes the schema listed.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds a DisplacementResult whose components are stored as float lists, one list per
        /// displacement or rotation component.
        /// </summary>
        private static DisplacementResult DeserializeDisplacementResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new DisplacementResult.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.Res_Displacement_X:
                        // GetFloatList hands each element to the callback, which appends it to the
                        // proxy's matching list; the proxy's list must already exist, and if the
                        // same attribute appeared twice its values would be appended after the
                        // first set rather than replace them.
                        reader.GetFloatList(attr, (element) => { proxy.X.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Y:
                        reader.GetFloatList(attr, (element) => { proxy.Y.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Z:
                        reader.GetFloatList(attr, (element) => { proxy.Z.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_W:
                        // W is read the same way as X, Y and Z, into its own list.
                        reader.GetFloatList(attr, (element) => { proxy.W.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Rx:
                        // The rotation components Rx, Ry and Rz follow the same append pattern as
                        // the translations.
                        reader.GetFloatList(attr, (element) => { proxy.Rx.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Ry:
                        reader.GetFloatList(attr, (element) => { proxy.Ry.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Rz:
                        reader.GetFloatList(attr, (element) => { proxy.Rz.Add(element); });
                        break;
                    case AttributeName.Res_Displacement_Rxx:
                        // Rxx is read into its own list, separate from Rx.
                        reader.GetFloatList(attr, (element) => { proxy.Rxx.Add(element); });
                        break;
                    default:
                        // Non-result attributes still pass through the common routine, so a result
                        // record can carry the same shared fields as any other object.
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // List lengths are not checked in this method; the lists are passed on as filled when
            // the proxy builds the result.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds a ForceResult from seven float lists, one per internal force component, using
        /// the same append-by-callback pattern as displacements.
        /// </summary>
        private static ForceResult DeserializeForceResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new ForceResult.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.Res_InternalForcce_N:
                        // The attribute names use the spelling InternalForcce as defined in
                        // AttributeName; a new case must match it exactly.
                        reader.GetFloatList(attr, (element) => { proxy.N.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_Vy:
                        reader.GetFloatList(attr, (element) => { proxy.Vy.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_Vz:
                        reader.GetFloatList(attr, (element) => { proxy.Vz.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_My:
                        reader.GetFloatList(attr, (element) => { proxy.My.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_Mz:
                        reader.GetFloatList(attr, (element) => { proxy.Mz.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_T:
                        // T and B are read the same way as the force and moment components above,
                        // each into its own list.
                        reader.GetFloatList(attr, (element) => { proxy.T.Add(element); });
                        break;
                    case AttributeName.Res_InternalForcce_B:
                        reader.GetFloatList(attr, (element) => { proxy.B.Add(element); });
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The proxy receives all seven lists at once when it builds the ForceResult.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds the results of one load combination, gathering first and second order
        /// displacement and force results plus buckling data.
        /// </summary>
        private static LoadCombinationResult DeserializeLoadCombResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new LoadCombinationResult.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.Res_LoadCombination_LoadCombination:
                        // The combination is read through the ILoadCombination interface rather
                        // than the concrete LoadCombination type used for mass combination
                        // results.
                        proxy.LoadCombination = reader.GetObject<ILoadCombination>(attr, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_FirstOrderDisplacement:
                        // First and second order results are single referenced objects; a null or
                        // missing reference is left for the handler and proxy to deal with.
                        proxy.FirstOrderDispl = reader.GetObject<DisplacementResult>(attr, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_SecondOrderDisplacement:
                        proxy.SecondOrderDispl = reader.GetObject<DisplacementResult>(attr, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_FirstOrderForce:
                        proxy.FirstOrderForce = reader.GetObject<ForceResult>(attr, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_SecondOrderForce:
                        proxy.SecondOrderForce = reader.GetObject<ForceResult>(attr, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_BucklingDisplacements:
                        // GetObjectList resolves each referenced displacement result and appends
                        // it through the callback; unlike GetFloatList it takes the error handler,
                        // so bad references inside the list can be reported.
                        reader.GetObjectList<DisplacementResult>(attr, (element) => { proxy.BucklingDispls.Add(element); }, errHandl);
                        break;
                    case AttributeName.Res_LoadCombination_BucklingEigenValues:
                        // Buckling eigenvalues and sensitivities are separate float lists; nothing
                        // here ties their lengths to the number of buckling displacement results.
                        reader.GetFloatList(attr, (element) => { proxy.BucklingEigenValues.Add(element); });
                        break;
                    case AttributeName.Res_LoadCombination_BucklingSensitivities:
                        reader.GetFloatList(attr, (element) => { proxy.BucklingSensitivityFactors.Add(element); });
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The combination result is built only after all its nested results have been attached
            // to the proxy.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds a mass combination result, linking a mass combination and a load combination
        /// with their eigenshapes and eigenvalues.
        /// </summary>
        private static MassCombinationResult DeserializeMassCombResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new MassCombinationResult.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.Res_MassCombination_MassCombination:
                        proxy.MassCombination = reader.GetObject<MassCombination>(attr, errHandl);
                        break;
                    case AttributeName.Res_MassCombination_LoadCombination:
                        // This reference uses the concrete LoadCombination type, not the interface
                        // used in load combination results.
                        proxy.LoadCombination = reader.GetObject<LoadCombination>(attr, errHandl);
                        break;
                    case AttributeName.Res_MassCombination_EigenShapes:
                        // Each eigenshape is stored as a DisplacementResult reference and appended
                        // in stored order.
                        reader.GetObjectList<DisplacementResult>(attr, (element) => { proxy.EigenShapes.Add(element); }, errHandl);
                        break;
                    case AttributeName.Res_MassCombination_EigenValues:
                        // Eigenvalues come as a float list, appended in stored order.
                        reader.GetFloatList(attr, (element) => { proxy.EigenValues.Add(element); });
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // As with the other results, the proxy alone builds the final object from what was
            // collected.
            return proxy.Deserialize(errHandl);
        }

        /// <summary>
        /// Rebuilds all results for one beam: the beam reference, its per-combination results, a
        /// parameter list and a steel design result.
        /// </summary>
        private static BeamResult DeserializeBeamResult(ICSDBReader reader, ObjDesc schema, BasicErrorHandler errorHandler)
        {
            var proxy = new BeamResult.DeserializationProxy();
            var errHandl = new SpecificErrorHandler(proxy, schema, errorHandler);
            foreach (var attr in schema.AttrDescList)
            {
                switch (attr.AttributeName)
                {
                    case AttributeName.Res_Beam_Beam:
                        // The beam is read by reference, so the beam object itself is stored as
                        // its own record.
                        proxy.Beam = reader.GetObject<Beam>(attr, errHandl);
                        break;
                    case AttributeName.Res_Beam_LoadCombinationResults:
                        // Load and mass combination results are lists of references appended in
                        // stored order, each checked through the specific handler.
                        reader.GetObjectList<LoadCombinationResult>(attr, (element) => { proxy.LoadCombinationResults.Add(element); }, errHandl);
                        break;
                    case AttributeName.Res_Beam_MassCombinationResults:
                        reader.GetObjectList<MassCombinationResult>(attr, (element) => { proxy.MassCombinationResults.Add(element); }, errHandl);
                        break;
                    case AttributeName.Res_Beam_Parameters:
                        // Beam parameters are read as doubles, unlike the float lists used for
                        // displacement and force values.
                        reader.GetDoubleList(attr, (element) => { proxy.Params.Add(element); });
                        break;
                    case AttributeName.Res_Beam_DesignResult:
                        // The steel design result is a single referenced object, read through
                        // GetObject like the beam.
                        proxy.DesignSteelBeam = reader.GetObject<DesignSteelBeam>(attr, errHandl);
                        break;
                    default:
                        DeserializeCommonAttribs(reader, proxy, attr);
                        break;
                }
            }
            // The proxy builds the BeamResult from the beam, both result lists, the parameters and
            // the design result.
            return proxy.Deserialize(errHandl);
        }
    }
}
