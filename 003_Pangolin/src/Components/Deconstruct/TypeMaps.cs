/*
 * Relates model object types from the DalraVan library to the Grasshopper objects that carry them.
 * It holds three kinds of table: output parameter templates, factories that wrap a model object or
 * a plain value in an IGH_Goo, and a list of supported types. The tables are independent lookups,
 * and no call order is needed between them. Each dictionary is keyed by System.Type, so a direct
 * lookup finds only the exact type listed, not a subtype. ModelObjectParameters is rebuilt on
 * every read. The other three are static instances created once and shared by every caller until a
 * setter replaces them.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.DataTypes.Result;
using Pangolin.DataTypes.Structure;
using Pangolin.DataTypes.Structure.Material;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using Pangolin.Parameters.Result;
using Pangolin.Parameters.Structure;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Parameters.Structure.Sections;
using Pangolin.Properties;
using NorrorexModel = Pangolin.Resources.Strings.General.NorrorexModel;
using Rhino.Collections;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;

namespace Pangolin.Components.Deconstruct
{
    /// <summary>
    /// Static holder with no constructor logic. The initializers of the three settable properties
    /// run once, before the class is first used, so all callers see the same dictionary and list
    /// instances.
    /// </summary>
    public static class TypeMaps
    {
        /// <summary>
        /// Gives each supported model type a preconfigured output parameter. Its Name, NickName and
        /// Description come from the NorrorexModel resource strings, and its Access is list, so one
        /// output carries every object of that type. Some keys share one parameter class but have
        /// different texts: the nine load group kinds all use CSLoadGroupParam, and the two surface
        /// load kinds use CSSurfaceLoadParam. ISteel and Steel share both the class and the Steel
        /// texts. Arc, Line, Node and Polygon have converters in ModelObject2IGHGoos but no
        /// parameter here.
        /// </summary>
        public static IReadOnlyDictionary<Type, IGH_Param> ModelObjectParameters
        {
            // The getter wraps a new collection initializer, so every read allocates a fresh
            // dictionary and fresh parameter objects. A caller can therefore attach or change the
            // returned parameters without sharing an instance with any other caller, at the cost
            // of rebuilding all entries on each call. The initializer calls Add for each pair, so
            // listing the same key twice would throw ArgumentException on every read rather than
            // once at load.
            get => new Dictionary<Type, IGH_Param>()
            {
            {
                typeof(IEdge),
                new CSEdgeParam()
                {
                    Name = NorrorexModel.IEdge_Name,
                    NickName = NorrorexModel.IEdge_NickName,
                    Description = NorrorexModel.IEdge_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Beam),
                new CSBeamParam()
                {
                    Name = NorrorexModel.Beam_Name,
                    NickName = NorrorexModel.Beam_NickName,
                    Description = NorrorexModel.Beam_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(IStructuralObject),
                new CSStructuralObjectParam()
                {
                    Name = NorrorexModel.IStructuralObject_Name,
                    NickName = NorrorexModel.IStructuralObject_NickName,
                    Description = NorrorexModel.IStructuralObject_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Link),
                new CSLinkParam()
                {
                    Name = NorrorexModel.Link_Name,
                    NickName = NorrorexModel.Link_NickName,
                    Description = NorrorexModel.Link_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Plate),
                new CSPlateParam()
                {
                    Name = NorrorexModel.Plate_Name,
                    NickName = NorrorexModel.Plate_NickName,
                    Description = NorrorexModel.Plate_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Layer),
                new CSLayerParam()
                {
                    Name = NorrorexModel.Layer_Name,
                    NickName = NorrorexModel.Layer_NickName,
                    Description = NorrorexModel.Layer_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(IModelObject),
                new CSModelObjectParam()
                {
                    Name = NorrorexModel.IModelObject_Name,
                    NickName = NorrorexModel.IModelObject_NickName,
                    Description = NorrorexModel.IModelObject_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(GlobalSettingsObject),
                new GlobalModelSettingsParam()
                {
                    Name = NorrorexModel.GlobalSettingsObject_Name,
                    NickName = NorrorexModel.GlobalSettingsObject_NickName,
                    Description = NorrorexModel.GlobalSettingsObject_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(ModelPortion),
                new ModelPortionParam()
                {
                    Name = NorrorexModel.ModelPortion_Name,
                    NickName = NorrorexModel.ModelPortion_NickName,
                    Description = NorrorexModel.ModelPortion_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(PortionFolder),
                new PortionFolderParam()
                {
                    Name = NorrorexModel.PortionFolder_Name,
                    NickName = NorrorexModel.PortionFolder_NickName,
                    Description = NorrorexModel.PortionFolder_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(BeamThermal),
                new BeamThermalParam()
                {
                    Name = NorrorexModel.BeamThermal_Name,
                    NickName = NorrorexModel.BeamThermal_NickName,
                    Description = NorrorexModel.BeamThermal_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Elongation),
                new ElongationParam()
                {
                    Name = NorrorexModel.Elongation_Name,
                    NickName = NorrorexModel.Elongation_NickName,
                    Description = NorrorexModel.Elongation_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(LineLoad),
                new CSLineLoadParam()
                {
                    Name = NorrorexModel.LineLoad_Name,
                    NickName = NorrorexModel.LineLoad_NickName,
                    Description = NorrorexModel.LineLoad_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(NodeLoad),
                new CSNodeLoadParam()
                {
                    Name = NorrorexModel.NodeLoad_Name,
                    NickName = NorrorexModel.NodeLoad_NickName,
                    Description = NorrorexModel.NodeLoad_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(PlateThermal),
                new PlateThermalParam()
                {
                    Name = NorrorexModel.PlateThermalLoad_Name,
                    NickName = NorrorexModel.PlateThermalLoad_NickName,
                    Description = NorrorexModel.PlateThermalLoad_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(PrescribedDisplacement),
                new PrescribedDisplacementParam()
                {
                    Name = NorrorexModel.PrescribedDisplacement_Name,
                    NickName = NorrorexModel.PrescribedDisplacement_NickName,
                    Description = NorrorexModel.PrescribedDisplacement_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Pretension),
                new PretensionParam()
                {
                    Name = NorrorexModel.Pretension_Name,
                    NickName = NorrorexModel.Pretension_NickName,
                    Description = NorrorexModel.Pretension_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(UniformSurfaceLoad),
                new CSSurfaceLoadParam()
                {
                    Name = NorrorexModel.UniformSurfaceLoad_Name,
                    NickName = NorrorexModel.UniformSurfaceLoad_NickName,
                    Description = NorrorexModel.UniformSurfaceLoad_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(LinearSurfaceLoad),
                new CSSurfaceLoadParam()
                {
                    Name = NorrorexModel.LinearSurfaceLoad_Name,
                    NickName = NorrorexModel.LinearSurfaceLoad_NickName,
                    Description = NorrorexModel.LinearSurfaceLoad_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(LoadCase),
                new CSLoadCaseParam()
                {
                    Name = NorrorexModel.LoadCase_Name,
                    NickName = NorrorexModel.LoadCase_NickName,
                    Description = NorrorexModel.LoadCase_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(LoadCombination),
                new CSLoadCombinationParam()
                {
                    Name = NorrorexModel.LoadCombination_Name,
                    NickName = NorrorexModel.LoadCombination_NickName,
                    Description = NorrorexModel.LoadCombination_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Permanent),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Permanent_Name,
                    NickName = NorrorexModel.LoadGroupData_Permanent_NickName,
                    Description = NorrorexModel.LoadGroupData_Permanent_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Accidental),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Accidental_Name,
                    NickName = NorrorexModel.LoadGroupData_Accidental_NickName,
                    Description = NorrorexModel.LoadGroupData_Accidental_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(AccidentalSnow),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_AccidentalSnow_Name,
                    NickName = NorrorexModel.LoadGroupData_AccidentalSnow_NickName,
                    Description = NorrorexModel.LoadGroupData_AccidentalSnow_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Crane),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Crane_Name,
                    NickName = NorrorexModel.LoadGroupData_Crane_NickName,
                    Description = NorrorexModel.LoadGroupData_Crane_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Meteorological),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Meteorological_Name,
                    NickName = NorrorexModel.LoadGroupData_Meteorological_NickName,
                    Description = NorrorexModel.LoadGroupData_Meteorological_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Snow),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Snow_Name,
                    NickName = NorrorexModel.LoadGroupData_Snow_NickName,
                    Description = NorrorexModel.LoadGroupData_Snow_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Wind),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Wind_Name,
                    NickName = NorrorexModel.LoadGroupData_Wind_NickName,
                    Description = NorrorexModel.LoadGroupData_Wind_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Fire),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Fire_Name,
                    NickName = NorrorexModel.LoadGroupData_Fire_NickName,
                    Description = NorrorexModel.LoadGroupData_Fire_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Variable),
                new CSLoadGroupParam()
                {
                    Name = NorrorexModel.LoadGroupData_Variable_Name,
                    NickName = NorrorexModel.LoadGroupData_Variable_NickName,
                    Description = NorrorexModel.LoadGroupData_Variable_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(LoadTransferSurface),
                new CSLoadTransferSurfaceParam()
                {
                    Name = NorrorexModel.LoadTransferSurface_Name,
                    NickName = NorrorexModel.LoadTransferSurface_NickName,
                    Description = NorrorexModel.LoadTransferSurface_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(ISurfaceLoadBearing),
                new CSSurfaceLoadBearingParam()
                {
                    Name = NorrorexModel.ISurfaceLoadBearing_Name,
                    NickName = NorrorexModel.ISurfaceLoadBearing_NickName,
                    Description = NorrorexModel.ISurfaceLoadBearing_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(DisplacementResult),
                new DisplacementParam()
                {
                    Name = NorrorexModel.DisplacementResult_Name,
                    NickName = NorrorexModel.DisplacementResult_NickName,
                    Description = NorrorexModel.DisplacementResult_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Concrete),
                new CSConcreteParam()
                {
                    Name = NorrorexModel.Concrete_Name,
                    NickName = NorrorexModel.Concrete_NickName,
                    Description = NorrorexModel.Concrete_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Diaphragm),
                new DiaphragmParam()
                {
                    Name = NorrorexModel.Diaphragm_Name,
                    NickName = NorrorexModel.Diaphragm_NickName,
                    Description = NorrorexModel.Diaphragm_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(SecDraft_EdgeStiffener),
                new EdgeStiffenerParam()
                {
                    Name = NorrorexModel.EdgeStiffener_Name,
                    NickName = NorrorexModel.EdgeStiffener_NickName,
                    Description = NorrorexModel.EdgeStiffener_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(HaunchedMember),
                new HaunchedMemberParam()
                {
                    Name = NorrorexModel.HaunchMember_Name,
                    NickName = NorrorexModel.HaunchMember_NickName,
                    Description = NorrorexModel.HaunchMember_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(SecDraft_IntermediateStiffener),
                new IntermediateStiffenerParam()
                {
                    Name = NorrorexModel.IntermediateStiffener_Name,
                    NickName = NorrorexModel.IntermediateStiffener_NickName,
                    Description = NorrorexModel.IntermediateStiffener_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Release),
                new CSReleaseParam()
                {
                    Name = NorrorexModel.Release_Name,
                    NickName = NorrorexModel.Release_NickName,
                    Description = NorrorexModel.Release_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(RigidBody),
                new RigidBodyParam()
                {
                    Name = NorrorexModel.RigidBody_Name,
                    NickName = NorrorexModel.RigidBody_NickName,
                    Description = NorrorexModel.RigidBody_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Section),
                new CSSectionParam()
                {
                    Name = NorrorexModel.Section_Name,
                    NickName = NorrorexModel.Section_NickName,
                    Description = NorrorexModel.Section_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(ISteel),
                new CSSteelParam()
                {
                    Name = NorrorexModel.Steel_Name,
                    NickName = NorrorexModel.Steel_NickName,
                    Description = NorrorexModel.Steel_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Steel),
                new CSSteelParam()
                {
                    Name = NorrorexModel.Steel_Name,
                    NickName = NorrorexModel.Steel_NickName,
                    Description = NorrorexModel.Steel_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(StructuralGroup),
                new StructuralGroupParam()
                {
                    Name = NorrorexModel.StructuralGroup_Name,
                    NickName = NorrorexModel.StructuralGroup_NickName,
                    Description = NorrorexModel.StructuralGroup_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(SupportEdge),
                new CSSupportEdgeParam()
                {
                    Name = NorrorexModel.SupportEdge_Name,
                    NickName = NorrorexModel.SupportEdge_NickName,
                    Description = NorrorexModel.SupportEdge_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(SupportPlate),
                new CSSupportPlateParam()
                {
                    Name = NorrorexModel.SupportPlate_Name,
                    NickName = NorrorexModel.SupportPlate_NickName,
                    Description = NorrorexModel.SupportPlate_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(SupportPoint),
                new CSSupportPointParam()
                {
                    Name = NorrorexModel.SupportPoint_Name,
                    NickName = NorrorexModel.SupportPoint_NickName,
                    Description = NorrorexModel.SupportPoint_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(Support),
                new CSSupportParam()
                {
                    Name = NorrorexModel.Support_Name,
                    NickName = NorrorexModel.Support_NickName,
                    Description = NorrorexModel.Support_Description,
                    Access = GH_ParamAccess.list
                }
            },
            {
                typeof(TaperedMember),
                new TaperedMemberParam()
                {
                    Name = NorrorexModel.TaperedMember_Name,
                    NickName = NorrorexModel.TaperedMember_NickName,
                    Description = NorrorexModel.TaperedMember_Description,
                    Access = GH_ParamAccess.list
                }
            }
            };
        }

        /// <summary>
        /// Converts a model object to its Grasshopper goo wrapper. The caller picks a factory by
        /// Type key and passes the object; the lambda casts the object to that key type and then
        /// builds the wrapper. An object that does not match the key type makes the cast throw
        /// InvalidCastException. If an object matches two keys, such as its class and an interface,
        /// the key chosen decides which wrapper it gets. The Steel entry casts to ISteel and builds
        /// the same SteelType as the ISteel entry. Because the dictionary is static and settable,
        /// entries added or replaced at run time affect every later conversion.
        /// </summary>
        public static Dictionary<Type, Func<ModelObject, IGH_Goo>> ModelObject2IGHGoos { get; set; } = new()
        {
            { typeof(Arc),
                (e) => { return new CSArcType((Arc)e); } },
            { typeof(IEdge),
                (e) => { return new CSEdgeType((IEdge)e); } },
            { typeof(Line),
                (e) => { return new CSLineType((Line)e); } },
            { typeof(Node),
                (e) => { return new CSPointType((Node)e); } },
            { typeof(Polygon),
                (e) => { return new CSPolygonType((Polygon)e); } },
            { typeof(Beam),
                (e) => { return new BeamType((Beam)e); } },
            { typeof(IStructuralObject),
                (e) => { return new CSStructuralObjectType((IStructuralObject)e); } },
            { typeof(Link),
                (e) => { return new LinkType((Link)e); } },
            { typeof(Plate),
                (e) => { return new PlateType((Plate)e); } },
            { typeof(Layer),
                (e) => { return new CSLayerType((Layer)e); } },
            { typeof(IModelObject),
                (e) => { return new CSModelObjectType((IModelObject)e); } },
            { typeof(GlobalSettingsObject),
                (e) => { return new GlobalModelSettingsType((GlobalSettingsObject)e); } },
            { typeof(ModelPortion),
                (e) => { return new ModelPortionType((ModelPortion)e); } },
            { typeof(PortionFolder),
                (e) => { return new PortionFolderType((PortionFolder)e); } },
            { typeof(BeamThermal),
                (e) => { return new BeamThermalType((BeamThermal)e); } },
            { typeof(Elongation),
                (e) => { return new ElongationType((Elongation)e); } },
            { typeof(LineLoad),
                (e) => { return new LineLoadType((LineLoad)e); } },
            { typeof(NodeLoad),
                (e) => { return new NodeLoadType((NodeLoad)e); } },
            { typeof(PlateThermal),
                (e) => { return new PlateThermalType((PlateThermal)e); } },
            { typeof(PrescribedDisplacement),
                (e) => { return new PrescribedDisplacementType((PrescribedDisplacement)e); } },
            { typeof(Pretension),
                (e) => { return new PretensionType((Pretension)e); } },
            { typeof(UniformSurfaceLoad),
                (e) => { return new SurfaceLoadType((UniformSurfaceLoad)e); } },
            { typeof(LinearSurfaceLoad),
                (e) => { return new SurfaceLoadType((LinearSurfaceLoad)e); } },
            { typeof(LoadCase),
                (e) => { return new LoadCaseType((LoadCase)e); } },
            { typeof(LoadCombination),
                (e) => { return new LoadCombinationType((LoadCombination)e); } },
            { typeof(Permanent),
                (e) => { return new LoadGroupType((Permanent)e); } },
            { typeof(Accidental),
                (e) => { return new LoadGroupType((Accidental)e); } },
            { typeof(AccidentalSnow),
                (e) => { return new LoadGroupType((AccidentalSnow)e); } },
            { typeof(Crane),
                (e) => { return new LoadGroupType((Crane)e); } },
            { typeof(Meteorological),
                (e) => { return new LoadGroupType((Meteorological)e); } },
            { typeof(Snow),
                (e) => { return new LoadGroupType((Snow)e); } },
            { typeof(Wind),
                (e) => { return new LoadGroupType((Wind)e); } },
            { typeof(Fire),
                (e) => { return new LoadGroupType((Fire)e); } },
            { typeof(Variable),
                (e) => { return new LoadGroupType((Variable)e); } },
            { typeof(LoadTransferSurface),
                (e) => { return new LoadTransferSurfaceType((LoadTransferSurface)e); } },
            { typeof(ISurfaceLoadBearing),
                (e) => { return new SurfaceLoadBearingType((ISurfaceLoadBearing)e); } },
            { typeof(DisplacementResult),
                (e) => { return new DisplacementType((DisplacementResult)e); } },
            { typeof(Concrete),
                (e) => { return new ConcreteType((Concrete)e); } },
            { typeof(Diaphragm),
                (e) => { return new DiaphragmType((Diaphragm)e); } },
            { typeof(SecDraft_EdgeStiffener),
                (e) => { return new EdgeStiffenerType((SecDraft_EdgeStiffener)e); } },
            { typeof(HaunchedMember),
                (e) => { return new HaunchedMemberType((HaunchedMember)e); } },
            { typeof(SecDraft_IntermediateStiffener),
                (e) => { return new IntermediateStiffenerType((SecDraft_IntermediateStiffener)e); } },
            { typeof(Release),
                (e) => { return new ReleaseType((Release)e); } },
            { typeof(RigidBody),
                (e) => { return new RigidBodyType((RigidBody)e); } },
            { typeof(Section),
                (e) => { return new SectionType((Section)e); } },
            { typeof(ISteel),
                (e) => { return new SteelType((ISteel)e); } },
            { typeof(Steel),
                (e) => { var x = new SteelType((ISteel)e);return x; } },
            { typeof(StructuralGroup),
                (e) => { return new StructuralGroupType((StructuralGroup)e); } },
            { typeof(SupportEdge),
                (e) => { return new SupportEdgeType((SupportEdge)e); } },
            { typeof(SupportPlate),
                (e) => { return new SupportPlateType((SupportPlate)e); } },
            { typeof(SupportPoint),
                (e) => { return new SupportPointType((SupportPoint)e); } },
            { typeof(Support),
                (e) => { return new SupportType((Support)e); } },
            { typeof(TaperedMember),
                (e) => { return new TaperedMemberType((TaperedMember)e); } }

        };

        /// <summary>
        /// Wraps plain values in Grasshopper goo. Double, int and float become GH_Number, string
        /// becomes GH_String, and bool becomes GH_Boolean. The argument arrives boxed as object, so
        /// each numeric lambda first unboxes to the exact key type and only then widens to double.
        /// Unboxing a boxed int straight to double would throw InvalidCastException. Example: a
        /// boxed int 3 unboxes to 3 and widens to 3.0 before the GH_Number is built, and a boxed
        /// 0.5f becomes 0.5. Types such as long or decimal have no entry, so a lookup with their
        /// Type finds nothing.
        /// </summary>
        public static Dictionary<Type, Func<object, IGH_Goo>> ValueTypeObject2IGHGoos { get; set; } = new()
        {
            {
                typeof(double),
                (e) => { return new GH_Number((double)e); }
            },
            {
                typeof(int),
                (e) => { return new GH_Number((double)(int)e); }
            },
            {
                typeof(float),
                (e) => { return new GH_Number((double)(float)e); }
            },
            {
                typeof(string),
                (e) => { return new GH_String((string)e); }
            },
            {
                typeof(bool),
                (e) => { return new GH_Boolean((bool)e); }
            }
        };

        /// <summary>
        /// Names the model types treated as supported in Grasshopper. This list differs from the
        /// dictionaries in several ways. It names SurfaceLoad and LoadGroupData.LoadGroup, where
        /// the dictionaries key UniformSurfaceLoad, LinearSurfaceLoad and the nine load group
        /// kinds. It lists ISteel but not Steel, and it leaves out Arc, Line, Node and Polygon.
        /// Being in this list therefore does not mean a type is a key of ModelObjectParameters or
        /// ModelObject2IGHGoos. The property's declared type is read-only, but it holds a List and
        /// has a setter, so the whole list can be replaced for all callers.
        /// </summary>
        public static IReadOnlyList<Type> ModelObjectsSupportedInGH { get; set; } = new List<Type>()
            {
                typeof(IEdge),
                typeof(Beam),
                typeof(IStructuralObject),
                typeof(Link),
                typeof(Plate),
                typeof(Layer),
                typeof(IModelObject),
                typeof(GlobalSettingsObject),
                typeof(DalraVan.ModelObjects.General.Portions.ModelPortion),
                typeof(DalraVan.ModelObjects.General.Portions.PortionFolder),
                typeof(DalraVan.ModelObjects.Load.BeamThermal),
                typeof(DalraVan.ModelObjects.Load.Elongation),
                typeof(DalraVan.ModelObjects.Load.LineLoad),
                typeof(DalraVan.ModelObjects.Load.NodeLoad),
                typeof(DalraVan.ModelObjects.Load.PlateThermal),
                typeof(DalraVan.ModelObjects.Load.PrescribedDisplacement),
                typeof(DalraVan.ModelObjects.Load.Pretension),
                typeof(DalraVan.ModelObjects.Load.SurfaceLoad),
                typeof(DalraVan.ModelObjects.Load.LoadCase),
                typeof(DalraVan.ModelObjects.Load.LoadCombination),
                typeof(DalraVan.ModelObjects.Load.LoadGroupData.LoadGroup),
                typeof(DalraVan.ModelObjects.Load.LoadTransferSurface),
                typeof(DalraVan.ModelObjects.Structural.ISurfaceLoadBearing),
                typeof(DalraVan.ModelObjects.Result.DisplacementResult),
                typeof(DalraVan.ModelObjects.Material.Concrete),
                typeof(DalraVan.ModelObjects.Structural.Diaphragm),

                typeof(DalraVan.ModelObjects.Sections.SecDraft_EdgeStiffener),
                typeof(DalraVan.ModelObjects.Structural.HaunchedMember),
                typeof(DalraVan.ModelObjects.Sections.SecDraft_IntermediateStiffener),
                typeof(DalraVan.ModelObjects.Structural.Release),
                typeof(DalraVan.ModelObjects.Structural.RigidBody),
                typeof(DalraVan.ModelObjects.Sections.Section),
                typeof(DalraVan.ModelObjects.Material.ISteel),
                typeof(DalraVan.ModelObjects.Structural.StructuralGroup),
                typeof(DalraVan.ModelObjects.Structural.SupportEdge),
                typeof(DalraVan.ModelObjects.Structural.SupportPlate),
                typeof(DalraVan.ModelObjects.Structural.SupportPoint),
                typeof(DalraVan.ModelObjects.Structural.Support),
                typeof(DalraVan.ModelObjects.Structural.TaperedMember),
            };
    }
}
