/*
 * Wraps a LoadGroup for Grasshopper and builds the input parameter lists for each kind of load
 * group. Each static factory creates a new list that pairs a reflected property with a Grasshopper
 * parameter. Every list starts with the same Name entry taken from LoadGroup, then adds entries
 * taken from Crane, Meteorological, Snow, Wind, Fire or Variable. Those types can be named without
 * qualification because of the using static import of LoadGroupData, which brings its nested types
 * into scope. The parameter kind follows the property: text for the name, numbers for factors,
 * booleans for switches and an enum parameter for the fire factor. The instance side of the class
 * handles construction, duplication and the type name and description.
 */
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.EnumParameters;
using DalraVan.Constants;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using System.Collections.Generic;

namespace Pangolin.DataTypes
{
    /// <summary>
    /// Goo wrapper whose Value is a LoadGroup, or null when built with the parameterless
    /// constructor. The static methods are independent of any instance and can be called without
    /// one.
    /// </summary>
    public class LoadGroupType : BaseCSType<LoadGroup>
    {
        /// <summary>
        /// Builds the plain variant, which holds a single entry: the LoadGroup Name, as a text
        /// parameter. Every call creates a new list and new parameter objects, so two callers never
        /// share a Grasshopper parameter instance. This matters because each Grasshopper component
        /// keeps its own parameters.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            // Each entry pairs two things. The first is the PropertyInfo found by name on the
            // given type. The second is a parameter whose Name, NickName and Description come from
            // the resource strings. GH_ParamAccess.item makes each input take one value per
            // solution iteration, not a list.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!), 
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Crane variant, with five entries in order: Name from LoadGroup, then the combination,
        /// frequent and quasi-permanent factors, then the safety factor. Apart from Name, every
        /// property is looked up on Crane, not on LoadGroup, so the PropertyInfo objects belong to
        /// the Crane type.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGCrane()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            // Numeric factors use Param_Number, so each one is a single floating-point input. The
            // label strings are the shared CombinationFactor_* resources, which are also used by
            // the other variants that have this factor.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Crane).GetProperty(nameof(Crane.CombinationFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Crane).GetProperty(nameof(Crane.FrequentLoadFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Crane).GetProperty(nameof(Crane.QuasiPermanentFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // SafetyFactor appears only in the Crane list. No other factory adds an entry for it.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Crane).GetProperty(nameof(Crane.SafetyFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.SafetyFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.SafetyFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.SafetyFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Meteorological variant, with five entries: Name, the three factors read from
        /// Meteorological, and a CombinableCases switch. It has the same shape as the Variable
        /// list, but its properties are looked up on a different type.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGMeteorological()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            // This CombinationFactor is the property on Meteorological. It is a different
            // PropertyInfo from the one on Crane or Snow, even though the label strings are the
            // same.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Meteorological).GetProperty(nameof(Meteorological.CombinationFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Meteorological).GetProperty(nameof(Meteorological.FrequentLoadFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Meteorological).GetProperty(nameof(Meteorological.QuasiPermanentFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // CombinableCases is a yes/no input, so it uses Param_Boolean. Only the Meteorological
            // and Variable lists include it.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Meteorological).GetProperty(nameof(Meteorological.CombinableCases)!),
                new Param_Boolean
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Snow variant, with four entries: Name plus the combination, frequent and quasi-permanent
        /// factors read from Snow. It has no boolean switch and no safety factor.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGSnow()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            parameters.Add(new NorroRexPropertyParameter(
                typeof(Snow).GetProperty(nameof(Snow.CombinationFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Snow).GetProperty(nameof(Snow.FrequentLoadFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Snow).GetProperty(nameof(Snow.QuasiPermanentFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Wind variant, with four entries. It has the same layout as the Snow list, but the factor
        /// properties are looked up on Wind.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGWind()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            // nameof evaluates to the plain member name, "CombinationFactor", at compile time. The
            // GetProperty call on Wind therefore searches Wind for a property with that name. The
            // Snow type plays no part at run time.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Wind).GetProperty(nameof(Snow.CombinationFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // Again, only the name string from nameof is used. The lookup of FrequentLoadFactor
            // happens on Wind.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Wind).GetProperty(nameof(Snow.FrequentLoadFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // The QuasiPermanentFactor lookup also runs on Wind; Snow supplies only the name text
            // through nameof.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Wind).GetProperty(nameof(Snow.QuasiPermanentFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Fire variant, with three entries: Name, a choice of fire combination factor given as an
        /// enum, and an expansion switch. Unlike the other kinds, it has no numeric factor inputs.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGFire()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            // Psi.2.1 is the value this parameter starts with until an input sets something
            // else.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Fire).GetProperty(nameof(Fire.FireCombinationFacQ1)!),
                new EnumParam<eFireCombinationFacQ1>(defaultValue: eFireCombinationFacQ1.LG_FIRE_Psi21Q1)
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FireCombinationFacQ1_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // Fire_Expansion is a single boolean input, read through the Fire type's property of
            // that name.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Fire).GetProperty(nameof(Fire.Fire_Expansion)!),
                new Param_Boolean
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Fire_Expansion_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Fire_Expansion_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Fire_Expansion_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            return parameters;
        }
        /// <summary>
        /// Variable variant, with five entries: Name, the three factors read from Variable, and the
        /// CombinableCases switch. It mirrors the Meteorological list entry for entry.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> ParametersLGVariable()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(
                typeof(LoadGroup).GetProperty(nameof(LoadGroup.Name)!),
                new Param_String
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.Name_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.Name_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            parameters.Add(new NorroRexPropertyParameter(
                typeof(Variable).GetProperty(nameof(Variable.CombinationFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinationFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Variable).GetProperty(nameof(Variable.FrequentLoadFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.FrequentLoadFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Variable).GetProperty(nameof(Variable.QuasiPermanentFactor)!),
                new Param_Number
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.QuasiPermanentFactor_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));
            // CombinableCases here is looked up on Variable and uses the same boolean labels as in
            // the Meteorological list.
            parameters.Add(new NorroRexPropertyParameter(
                typeof(Variable).GetProperty(nameof(Variable.CombinableCases)!),
                new Param_Boolean
                {
                    Name = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_Name,
                    NickName = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_NickName,
                    Description = Pangolin.Resources.Strings.Loads.LoadGroup.CombinableCases_Description,
                    Access = Grasshopper.Kernel.GH_ParamAccess.item
                }));

            // The List is returned as IReadOnlyList, so callers see the entries in the exact order
            // they were added above.
            return parameters;
        }
        /// <summary>
        /// Parameterless constructor. It leaves the wrapper empty, with Value set to null.
        /// </summary>
        public LoadGroupType()
        {
            // The wrapper starts with no load group. Any code that reads Value has to handle null
            // in this case.
            this.Value = null;
        }
        /// <summary>
        /// Wraps the given LoadGroup as it is. No null check is made, so passing null gives the
        /// same empty state as the parameterless constructor.
        /// </summary>
        public LoadGroupType(LoadGroup value)
        {
            this.Value = value;
        }
        /// <summary>
        /// Copy constructor used by Duplicate. It assigns source.Value directly, and no cloning
        /// method is called on the LoadGroup. It reads source.Value without checking source, so
        /// source must not be null.
        /// </summary>
        public LoadGroupType(LoadGroupType source)
        {
            this.Value = source.Value;
        }
        /// <summary>
        /// Returns a new wrapper built through the copy constructor. Only the wrapper is newly
        /// created; its Value is whatever plain assignment from the original gives.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new LoadGroupType(this);
        }
        /// <summary>
        /// Reports false for every target type Q and never assigns target. No derived conversion
        /// succeeds through this override.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }

        /// <summary>
        /// The type name shown for this goo is the LoadGroupNick resource string.
        /// </summary>
        public override string TypeName => Pangolin.Resources.Strings.Loads.LoadGroup.LoadGroupNick;

        /// <summary>
        /// The type description is the LoadGroupName resource string, so the nick string and the
        /// name string are the reverse of how their member names read.
        /// </summary>
        public override string TypeDescription => Pangolin.Resources.Strings.Loads.LoadGroup.LoadGroupName;
    }
}
