/*
 * Wraps a PortionFolder as goo through BaseCSType and describes its editable properties as
 * property–parameter pairs. Parameters ties name, contents and visibility to PortionFolder
 * properties by reflection. CastToDerived answers only requests for PortionFolder itself, and
 * copies share the wrapped folder.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.General.PortionFolder;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using System.Collections.Generic;
using System.Reflection;

namespace Pangolin.DataTypes.General
{
    public class PortionFolderType : BaseCSType<PortionFolder>
    {
        /// <summary>
        /// A new list with new parameter objects is built on each call, in this order: Name as
        /// single text, Items as a list of model objects, IsVisible as a single boolean.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            var parameters = new List<NorroRexPropertyParameter>();
            parameters.Add(new NorroRexPropertyParameter(typeof(PortionFolder).GetProperty(nameof(PortionFolder.Name)), new Param_String() { Name = Name_Name, NickName = Name_NickName, Description = Name_Description, Access = GH_ParamAccess.item }));
            parameters.Add(new NorroRexPropertyParameter(typeof(PortionFolder).GetProperty(nameof(PortionFolder.Items)), new CSModelObjectParam() { Name = Items_Name, NickName = Items_NickName, Description = Items_Description, Access = GH_ParamAccess.list }));
            parameters.Add(new NorroRexPropertyParameter(typeof(PortionFolder).GetProperty(nameof(PortionFolder.IsVisible)), new Param_Boolean() { Name = Visible_Name, NickName = Visible_NickName, Description = Visible_Description, Access = GH_ParamAccess.item }));

            return parameters;
        }

        public PortionFolderType()
        {
            // No folder is created here, unlike the settings types, which construct a fresh value.
            Value = default;
        }

        public PortionFolderType(PortionFolderType other)
            => Value = other.Value;

        public PortionFolderType(PortionFolder folder)
        {
            Value = folder;
        }

        public override IGH_Goo Duplicate()
        {
            return new PortionFolderType(this);
        }

        protected override bool CastToDerived<Q>(ref Q target)
        {
            // The match is exact, so a request for a base type or interface of PortionFolder
            // returns false here.
            if (typeof(Q) == typeof(PortionFolder))
            {
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        public override string TypeName { get { return PortionFolder_Nick; } }

        public override string TypeDescription { get { return PortionFolder_Name; } }
    }
}
