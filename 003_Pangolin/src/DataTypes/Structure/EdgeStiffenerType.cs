/*
 * Wraps a SecDraft_EdgeStiffener as a Grasshopper goo value and uses reflection to describe which
 * of its properties are exposed as Grasshopper parameters. Parameters pairs each named property
 * with a configured item-access input parameter whose labels come from resource strings. The
 * constructors and Duplicate only set or pass along Value. TypeName and TypeDescription return
 * localized resource text.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.EnumParameters;
using DalraVan.Constants;
using DalraVan.ModelObjects.Sections;
using System.Collections.Generic;
using System.Reflection;

namespace Pangolin.DataTypes.Structure
{
    public class EdgeStiffenerType : BaseCSType<SecDraft_EdgeStiffener>
    {
        /// <summary>
        /// Builds a new list on every call with seven entries in a fixed order: Type, B1, A1, R1,
        /// B2, A2, R2. The order of the Add calls is the order of the returned list, so moving a
        /// block changes the order that consumers of the list see. Every parameter uses item
        /// access, so it carries one value per property.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            List<NorroRexPropertyParameter> properties = new ();

            // Reflection looks the property up by its exact, case-sensitive public name and
            // returns null if there is none. Renaming a property on SecDraft_EdgeStiffener without
            // changing this string compiles fine but leaves the pair holding a null PropertyInfo.
            PropertyInfo typeProperties = typeof(SecDraft_EdgeStiffener).GetProperty("Type");
            // Type is exposed as an EnumParam over EdgeStiffnerType rather than as a number. Its
            // constructor receives the enum value cast from the integer 1.
            EnumParam<EdgeStiffnerType> edgeType = new ((EdgeStiffnerType)1)
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.Type_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.Type_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.Type_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(typeProperties, edgeType));

            // B1, A1 and R1, then B2, A2 and R2, repeat one pattern for two groups of dimensions,
            // each as a plain number parameter.
            PropertyInfo b1P = typeof(SecDraft_EdgeStiffener).GetProperty("B1");
            Param_Number b1 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.B1_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.B1_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.B1_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(b1P, b1));

            // A1 takes its labels from the Angle1 resource entries, and A2 further down takes them
            // from Angle2, so property names and resource keys differ here.
            PropertyInfo a1P = typeof(SecDraft_EdgeStiffener).GetProperty("A1");
            Param_Number a1 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle1_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle1_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle1_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(a1P, a1));

            PropertyInfo r1P = typeof(SecDraft_EdgeStiffener).GetProperty("R1");
            Param_Number r1 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.R1_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.R1_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.R1_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(r1P, r1));

            PropertyInfo b2P = typeof(SecDraft_EdgeStiffener).GetProperty("B2");
            Param_Number b2 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.B2_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.B2_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.B2_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(b2P, b2));

            PropertyInfo a2P = typeof(SecDraft_EdgeStiffener).GetProperty("A2");
            Param_Number a2 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle2_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle2_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.Angle2_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(a2P, a2));

            PropertyInfo r2P = typeof(SecDraft_EdgeStiffener).GetProperty("R2");
            Param_Number r2 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.EdgeStiffener.R2_Name,
                NickName = Pangolin.Resources.Strings.Struct.EdgeStiffener.R2_NickName,
                Description = Pangolin.Resources.Strings.Struct.EdgeStiffener.R2_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(r2P, r2));

            return properties;
        }

        /// <summary>
        /// Leaves Value null, giving a wrapper with no stiffener in it.
        /// </summary>
        public EdgeStiffenerType()
        {
            Value = null;
        }

        /// <summary>
        /// Stores the given object as it is, without checking it, so null is accepted.
        /// </summary>
        public EdgeStiffenerType(SecDraft_EdgeStiffener value)
        {
            Value = value;
        }

        /// <summary>
        /// Takes Value from source, so a null source throws NullReferenceException here.
        /// </summary>
        public EdgeStiffenerType(EdgeStiffenerType source)
        {
            Value = source.Value;
        }
        /// <summary>
        /// Goes through the copy constructor, so the new wrapper receives whatever that constructor
        /// assigns from this one's Value.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new EdgeStiffenerType(this);
        }
        /// <summary>
        /// Returns false for every Q and never writes target, so no conversion to another type is
        /// offered from here.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
        /// <summary>
        /// TypeName returns the EdgeStiffenerNick string, and TypeDescription below returns the
        /// EdgeStiffenerName string.
        /// </summary>
        public override string TypeName
        {
            get { return Pangolin.Resources.Strings.Struct.EdgeStiffener.EdgeStiffenerNick; }
        }
        public override string TypeDescription
        {
            get { return Pangolin.Resources.Strings.Struct.EdgeStiffener.EdgeStiffenerName; }
        }
    }
}
