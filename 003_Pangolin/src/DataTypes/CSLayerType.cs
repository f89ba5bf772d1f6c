/*
 * Grasshopper goo for a Layer, plus the reflection-based list of layer properties (name,
 * visibility, lock, type-style flag) that components can expose. Each pairs a Layer property with
 * a Grasshopper parameter that carries localized display strings. Duplicates and copies share the
 * same Layer instance.
 */
using Pangolin.Util;
using DalraVan.ModelObjects.General;
using System.Collections.Generic;
using NorroRex;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using Pangolin.DataTypes.General;
using System.Reflection;

namespace Pangolin.DataTypes
{
    public class CSLayerType : BaseCSType<Layer>
    {
        /// <summary>
        /// Properties are looked up by string name, so renaming a Layer property requires the
        /// matching string here; GetProperty returns null when no public property has that name.
        /// </summary>
        public static new IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(typeof(Layer).GetProperty("Name"), new Grasshopper.Kernel.Parameters.Param_String() { Name = Resources.Strings.General.Layer.Name_Name, NickName = Resources.Strings.General.Layer.Name_NickName, Description = Resources.Strings.General.Layer.Name_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Layer).GetProperty("Visible"), new Grasshopper.Kernel.Parameters.Param_Boolean() { Name = Resources.Strings.General.Layer.V_Name, NickName = Resources.Strings.General.Layer.V_Nickname, Description = Resources.Strings.General.Layer.V_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(Layer).GetProperty("Locked"), new Grasshopper.Kernel.Parameters.Param_Boolean() { Name = Resources.Strings.General.Layer.L_Name, NickName = Resources.Strings.General.Layer.L_NickName, Description = Resources.Strings.General.Layer.L_Description, Access = GH_ParamAccess.item }));
            // UseTypeStyle is the flag BaseCSLayeredType checks: when it is off and a style
            // exists, the layer's style colour overrides the preview colour.
            parameters.Add(new NorroRexPropertyParameter(typeof(Layer).GetProperty("UseTypeStyle"), new Grasshopper.Kernel.Parameters.Param_Boolean() { Name = Resources.Strings.General.Layer.U_Name, NickName = Resources.Strings.General.Layer.U_NickName, Description = Resources.Strings.General.Layer.U_Description, Access = GH_ParamAccess.item }));

            return parameters;
        }

        public CSLayerType()
        {
            Value = null;
        }
        public CSLayerType(Layer layer)
        {
            Value = layer;
        }
        /// <summary>
        /// Only the reference is copied, so changes made through either wrapper affect the same
        /// layer.
        /// </summary>
        public CSLayerType(CSLayerType source)
        {
            Value = source.Value;
        }
        public override IGH_Goo Duplicate()
        {
            return new CSLayerType(this);
        }

        /// <summary>
        /// Asking for Layer returns the wrapped layer, which may be null.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(Layer))
            {
                target = (Q)(object)Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The short type name uses the nickname resource, and the description uses the full name
        /// resource.
        /// </summary>
        public override string TypeName => Resources.Strings.General.Layer.Layer_Nick;

        public override string TypeDescription => Resources.Strings.General.Layer.Layer_Name;
    }
}
