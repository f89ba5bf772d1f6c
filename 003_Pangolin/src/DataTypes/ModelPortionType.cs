/*
 * Grasshopper goo for a model portion, plus the reflection-based list of portion properties (name,
 * visibility, contained items, corner type) that components can expose. Each entry pairs a
 * ModelPortion property with a Grasshopper parameter carrying localized strings and an access
 * mode. Copies and duplicates share the wrapped portion.
 */
using System.Collections.Generic;
using NorroRex;
using Grasshopper.Kernel;
using DalraVan.ModelObjects.General;
using DalraVan;
using Pangolin.DataTypes.Calculation.Analysis;
using DalraVan.ModelObjects.General.Portions;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.EnumParameters;
using System.Reflection;

namespace Pangolin.DataTypes
{
    public class ModelPortionType : BaseCSType<ModelPortion>
    {
        /// <summary>
        /// Hides the base list, which is null. Properties are found by string name, so the strings
        /// must follow any renaming of ModelPortion's properties; GetProperty returns null for a
        /// name with no matching public property.
        /// </summary>
        public static new IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();

            parameters.Add(new NorroRexPropertyParameter(typeof(ModelPortion).GetProperty("Name"), new Grasshopper.Kernel.Parameters.Param_String() { Name = Resources.Strings.General.ModelPortion.Name_Name, NickName = Resources.Strings.General.ModelPortion.Name_NickName, Description = Resources.Strings.General.ModelPortion.Name_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(ModelPortion).GetProperty("Visible"), new Grasshopper.Kernel.Parameters.Param_Boolean() { Name = Resources.Strings.General.ModelPortion.Visible_Name, NickName = Resources.Strings.General.ModelPortion.Visible_NickName, Description = Resources.Strings.General.ModelPortion.Visible_Description, Access = GH_ParamAccess.item }));
            // Items uses list access, so the whole collection passes through one parameter instead
            // of one value per item.
            parameters.Add(new NorroRexPropertyParameter(typeof(ModelPortion).GetProperty("Items"), new CSModelObjectParam() { Name = Resources.Strings.General.ModelPortion.Items_Name, NickName = Resources.Strings.General.ModelPortion.Items_NickName, Description = Resources.Strings.General.ModelPortion.Items_Description, Access = GH_ParamAccess.list }));
            // The enum parameter is built with Warping_NotSet as its default frame corner type.
            parameters.Add(new NorroRexPropertyParameter(typeof(ModelPortion).GetProperty("CornerType"), new EnumParam<FrameCornerType>(FrameCornerType.Warping_NotSet) { Name = Resources.Strings.General.ModelPortion.CornerType_Name, NickName = Resources.Strings.General.ModelPortion.CornerType_NickName, Description = Resources.Strings.General.ModelPortion.CornerType_Description, Access = GH_ParamAccess.item }));
            return parameters;
        }

        public ModelPortionType()
        {
            Value = null;
        }
        /// <summary>
        /// The parameter shares the type's name; inside the constructor, ModelPortion refers to the
        /// argument.
        /// </summary>
        public ModelPortionType(ModelPortion ModelPortion)
        {
            Value = ModelPortion;
        }
        public ModelPortionType(ModelPortionType source)
        {
            // Only the reference is copied, so both wrappers change the same portion.
            Value = source.Value;
        }
        public override IGH_Goo Duplicate()
        {
            return new ModelPortionType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // Asking for ModelPortion returns the wrapped portion, which may be null.
            if (typeof(Q) == typeof(ModelPortion))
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
        public override string TypeName => Resources.Strings.General.ModelPortion.ModelPortion_Nick;

        public override string TypeDescription => Resources.Strings.General.ModelPortion.ModelPortion_Name;
    }
}
