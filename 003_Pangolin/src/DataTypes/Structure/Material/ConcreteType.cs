/*
 * Wraps a concrete material object as a Grasshopper value type and describes its settable
 * properties as Grasshopper parameters. Parameters() pairs each material property, found by
 * reflection, with a configured input parameter, so code that builds or edits materials can map
 * one parameter to one property. The constructors and Duplicate only move the wrapped reference
 * around. TypeName and TypeDescription give Grasshopper the display text, taken from the string
 * resources.
 */
using Pangolin.DataTypes.General;
using Pangolin.Resources.Strings.Struct;
using Pangolin.Parameters.EnumParameters;
using System.Collections.Generic;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using DalraVan.ModelObjects.Material;
using Concrete = Pangolin.Resources.Strings.Struct.Concrete;
using ConcreteMaterial = DalraVan.ModelObjects.Material.Concrete;

namespace Pangolin.DataTypes.Structure.Material
{
    /// <summary>
    /// Storage of the wrapped material is inherited from BaseCSType and reached through Value; this
    /// class adds the property map, the constructors, duplication and the display names.
    /// </summary>
    public class ConcreteType : BaseCSType<ConcreteMaterial>
    {

        /// <summary>
        /// Returns sixteen property-to-parameter pairs in a fixed order: Name, the ten mechanical
        /// and strain values, ModelType, and Exponent last. Name takes a string, ModelType takes an
        /// enum, and the other fourteen take numbers. Every parameter has item access, so each
        /// property receives one value rather than a list or tree.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            // A new list is built on every call, so a caller that changes the returned collection
            // does not affect later calls. Each property is looked up by its exact name string, so
            // renaming a property on the material type breaks the lookup without a compile error.
            List<NorroRexPropertyParameter> parameters = new List<NorroRexPropertyParameter>()
            {
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Name"),
                                                        new Param_String()
                                                        { Name = Concrete.Name_Name, NickName = Concrete.Name_NickName, Description = Concrete.Name_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Density"),
                                                        new Param_Number()
                                                        { Name = Concrete.Density_Name, NickName = Concrete.Density_NickName, Description = Concrete.Density_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Elasticity"),
                                                        new Param_Number()
                                                        { Name = Concrete.Elasticity_Name, NickName = Concrete.Elasticity_NickName, Description = Concrete.Elasticity_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Poisson"),
                                                        new Param_Number()
                                                        { Name = Concrete.Poisson_Name, NickName = Concrete.Poisson_NickName, Description = Concrete.Poisson_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Thermal"),
                                                        new Param_Number()
                                                        { Name = Concrete.ThermalExp_Name, NickName = Concrete.ThermalExp_NickName, Description = Concrete.ThermalExp_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Fck"),
                                                        new Param_Number()
                                                        { Name = Concrete.Fck_Name, NickName = Concrete.Fck_NickName, Description = Concrete.Fck_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Fctk"),
                                                        new Param_Number()
                                                        { Name = Concrete.Fctk_Name, NickName = Concrete.Fctk_NickName, Description = Concrete.Fctk_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("FinalCreep"),
                                                        new Param_Number()
                                                        { Name = Concrete.FinalCreep_Name, NickName = Concrete.FinalCreep_NickName, Description = Concrete.FinalCreep_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("ModelType"),
                                                        new EnumParam<ConcreteMaterialModelType>(default(ConcreteMaterialModelType))
                                                        { Name = Concrete.ModelType_Name, NickName = Concrete.ModelType_NickName, Description = Concrete.ModelType_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsC1"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsC1_Name, NickName = Concrete.EpsC1_NickName, Description = Concrete.EpsC1_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsCu1"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsCu1_Name, NickName = Concrete.EpsCu1_NickName, Description = Concrete.EpsCu1_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsC2"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsC2_Name, NickName = Concrete.EpsC2_NickName, Description = Concrete.EpsC2_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsCu2"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsCu2_Name, NickName = Concrete.EpsCu2_NickName, Description = Concrete.EpsCu2_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsC3"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsC3_Name, NickName = Concrete.EpsC3_NickName, Description = Concrete.EpsC3_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("EpsCu3"),
                                                        new Param_Number()
                                                        { Name = Concrete.EpsCu3_Name, NickName = Concrete.EpsCu3_NickName, Description = Concrete.EpsCu3_Description, Access = GH_ParamAccess.item }),
                new NorroRexPropertyParameter(typeof(ConcreteMaterial).GetProperty("Exponent"),
                                                        new Param_Number()
                                                        { Name = Concrete.Exponent_Name, NickName = Concrete.Exponent_NickName, Description = Concrete.Exponent_Description, Access = GH_ParamAccess.item }),

            };
            // Handed back as IReadOnlyList, so callers are meant to read the pairs in order rather
            // than add to them.
            return parameters;
        }

        /// <summary>
        /// An empty wrapper with a null Value, for when Grasshopper creates the type before any
        /// material exists.
        /// </summary>
        public ConcreteType() { Value = null; }
        /// <summary>
        /// Holds the given material as is; a null argument gives the same state as the empty
        /// constructor.
        /// </summary>
        public ConcreteType(ConcreteMaterial CSConcrete) { Value = CSConcrete; }
        /// <summary>
        /// Takes the source's Value as it stands and does not clone the material, so both wrappers
        /// refer to whatever source.Value refers to. A null source throws when its Value is read.
        /// </summary>
        public ConcreteType(ConcreteType source) { Value = source.Value; }
        
        /// <summary>
        /// Grasshopper duplicates values before they pass downstream. Through the copy constructor
        /// this gives a new wrapper only; changes made through the material of one duplicate show
        /// in the others that hold it.
        /// </summary>
        public override IGH_Goo Duplicate() { return new ConcreteType(this); }
        
        /// <summary>
        /// The short resource string is used as the type name that Grasshopper shows for this
        /// value.
        /// </summary>
        public override string TypeName { get => Concrete.ConcreteNick; } 
        
        /// <summary>
        /// The full resource string is used as the longer type description, while TypeName uses the
        /// short one.
        /// </summary>
        public override string TypeDescription { get => Concrete.ConcreteName; }

    }
}
