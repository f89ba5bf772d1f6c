/*
 * Maps each model object type to a factory that returns the property parameters describing that
 * type. The factories are stored as method groups, so a list is produced only when
 * GetParameterList invokes one. Null or unmapped types yield an empty list instead of an
 * exception. Several load group types share LoadGroupType.Parameters, while Crane, Meteorological,
 * Snow, Wind, Fire and Variable have their own variants.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.DataTypes.General;
using Pangolin.DataTypes.Structure;
using Pangolin.DataTypes.Structure.Material;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using System;
using System.Collections.Generic;

namespace Pangolin.Components.DynamicComponent
{
    public static class DeconstructParameters
    {
        #region Properties
        /// <summary>
        /// Keys are exact types: a ContainsKey lookup does not match subclasses, so a derived type
        /// needs its own entry. The setter is internal, so code in the same assembly can replace
        /// the whole table.
        /// </summary>
        internal static IReadOnlyDictionary<Type, Func<IReadOnlyList<NorroRexPropertyParameter>>> InputObjectTypesDictionary { get; set; } = new Dictionary<Type, Func<IReadOnlyList<NorroRexPropertyParameter>>>()
        {
            {typeof(Support), SupportType.Parameters},                  // Elrofen API structural elements
            {typeof(Release), ReleaseType.Parameters},
            {typeof(Steel), SteelType.Parameters},
            {typeof(DalraVan.ModelObjects.Structural.Beam), BeamType.Parameters},

            {typeof(Layer), CSLayerType.Parameters},                    // Elrofen API geometry elements
            {typeof(Line), CSLineType.Parameters},
            {typeof(Node), CSPointType.Parameters},

            {typeof(LineLoad), LineLoadType.Parameters},                //Elrofen API load elements
            {typeof(LoadCase), LoadCaseType.Parameters},
            {typeof(LoadCombination), LoadCombinationType.Parameters},
                      
            {typeof(ModelPortion), ModelPortionType.Parameters},
            {typeof(NodeLoad), NodeLoadType.Parameters},
            {typeof(SupportPoint), SupportPointType.Parameters},
            {typeof(BeamThermal), BeamThermalType.Parameters},
            {typeof(LoadTransferSurface), LoadTransferSurfaceType.Parameters},
            {typeof(Permanent), LoadGroupType.Parameters},
            {typeof(Accidental), LoadGroupType.Parameters},
            {typeof(AccidentalSnow), LoadGroupType.Parameters},
            {typeof(Crane), LoadGroupType.ParametersLGCrane},
            {typeof(Meteorological), LoadGroupType.ParametersLGMeteorological},
            {typeof(Snow), LoadGroupType.ParametersLGSnow},
            {typeof(Wind), LoadGroupType.ParametersLGWind},
            {typeof(Fire), LoadGroupType.ParametersLGFire},
            {typeof(Variable), LoadGroupType.ParametersLGVariable},
            {typeof(UniformSurfaceLoad), SurfaceLoadType.ParametersSurfaceLoad},
            {typeof(LinearSurfaceLoad), SurfaceLoadType.ParametersLinearLoad},


            {typeof(Section), SectionType.Parameters},
            {typeof(PortionFolder), PortionFolderType.Parameters},
            {typeof(DalraVan.ModelObjects.Geometry.Arc), CSArcType.Parameters},
            {typeof(Plate), PlateType.Parameters},
            {typeof(Concrete), ConcreteType.Parameters},
            {typeof(SupportEdge), SupportEdgeType.Parameters},
            {typeof(SupportPlate), SupportPlateType.Parameters},
            {typeof(PrescribedDisplacement), PrescribedDisplacementType.Parameters},
            {typeof(Elongation), ElongationType.Parameters},
            {typeof(Diaphragm), DiaphragmType.Parameters},
            {typeof(SecDraft_EdgeStiffener), EdgeStiffenerType.Parameters},
            {typeof(HaunchedMember), HaunchedMemberType.Parameters},
            {typeof(SecDraft_IntermediateStiffener), IntermediateStiffenerType.Parameters},
            {typeof(RigidBody), RigidBodyType.Parameters},
            {typeof(PlateThermal), PlateThermalType.Parameters},
            {typeof(TaperedMember), TaperedMemberType.Parameters},
            {typeof(Pretension), PretensionType.Parameters}
        };
        #endregion

        #region Methods

        /// <summary>
        /// The null check comes first because Dictionary.ContainsKey throws ArgumentNullException
        /// for a null key.
        /// </summary>
        public static bool TypeIsSupported(Type InputObjectType)
        {
            if (InputObjectType == null)
                return false;
            return InputObjectTypesDictionary.ContainsKey(InputObjectType);
        }

        public static IReadOnlyList<NorroRexPropertyParameter> GetParameterList(Type InputObjectType)
        {
            if (!TypeIsSupported(InputObjectType))
            {
                // A new empty list is returned for each unsupported call.
                IReadOnlyList<NorroRexPropertyParameter> _ = new List<NorroRexPropertyParameter>();
                return _;
            }

            // The factory runs on every call; its result is passed on as returned.
            return InputObjectTypesDictionary[InputObjectType].Invoke();
        }
        #endregion Methods
    }
}
