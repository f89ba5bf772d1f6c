/*
 * Wraps an ISteel material as goo through BaseCSType and lists the material's editable properties
 * as property–parameter pairs. Parameters ties twelve Grasshopper inputs to properties of the
 * concrete Steel class, while the wrapped value and CastToDerived use the ISteel interface. The
 * parameterless form holds null, and copies share the wrapped material.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using static Pangolin.Resources.Strings.Struct.Steel;
using DalraVan.ModelObjects.Material;
using System.Collections.Generic;
using System.Reflection;

namespace Pangolin.DataTypes.Structure.Material
{
    public class SteelType : BaseCSType<ISteel>
    {
        /// <summary>
        /// Builds a fresh list on each call with twelve entries in fixed order: Name as single
        /// text, then Density, Elasticity, Poisson, Thermal, ThermalFire, Fy1, Fy2, Fu1, Fu2,
        /// ThicknessY and ThicknessU, each as a single number.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            // Properties are looked up on Steel, not ISteel, so each PropertyInfo belongs to that
            // class; nameof ties these names to Steel's members, and Type.GetProperty returns null
            // for a name it cannot find.
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Name)), new Param_String() { Name = Name_Name, NickName = Name_NickName, Description = Name_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Density)), new Param_Number() { Name = Density_Name, NickName = Density_NickName, Description = Density_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Elasticity)), new Param_Number() { Name = Elasticity_Name, NickName = Elasticity_NickName, Description = Elasticity_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Poisson)), new Param_Number() { Name = Poisson_Name, NickName = Poisson_NickName, Description = Poisson_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Thermal)), new Param_Number() { Name = Thermal_Name, NickName = Thermal_NickName, Description = Thermal_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.ThermalFire)), new Param_Number() { Name = ThermalFire_Name, NickName = ThermalFire_NickName, Description = ThermalFire_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Fy1)), new Param_Number() { Name = Fy1_Name, NickName = Fy1_NickName, Description = Fy1_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Fy2)), new Param_Number() { Name = Fy2_Name, NickName = Fy2_NickName, Description = Fy2_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Fu1)), new Param_Number() { Name = Fu1_Name, NickName = Fu1_NickName, Description = Fu1_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.Fu2)), new Param_Number() { Name = Fu2_Name, NickName = Fu2_NickName, Description = Fu2_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.ThicknessY)), new Param_Number() { Name = ThicknessY_Name, NickName = ThicknessY_NickName, Description = ThicknessY_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Steel).GetProperty(nameof(Steel.ThicknessU)), new Param_Number() { Name = ThicknessU_Name, NickName = ThicknessU_NickName, Description = ThicknessU_Description, Access = GH_ParamAccess.item }));

            return parameters;
        }

        public SteelType()
        {
            // No material exists until one is passed in, so a default SteelType wraps null.
            Value = null;
        }

        public SteelType(ISteel CSSteel)
        {
            Value = CSSteel;
        }

        public SteelType(SteelType source)
        {
            // Duplicate relies on this constructor, so duplicates share the source's ISteel
            // instance.
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new SteelType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // The match is exact on ISteel, so asking for Steel or any other type returns false
            // from this method, even when the wrapped object is a Steel.
            if(typeof(Q) == typeof(ISteel))
            {
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        public override string TypeName { get { return SteelNick; } }

        public override string TypeDescription { get { return SteelName; } }
    }
}
