/*
 * Wraps a SecDraft_IntermediateStiffener as a Grasshopper goo value and uses reflection to
 * describe which of its properties are exposed as Grasshopper parameters. Parameters pairs each
 * named property with a configured item-access input parameter labelled from the
 * IntermediateStiffener resource strings. These parameters mix text, numbers, enums and a boolean.
 * The constructors and Duplicate only set or pass along Value, and TypeName and TypeDescription
 * return resource text.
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
    public class IntermediateStiffenerType : BaseCSType<SecDraft_IntermediateStiffener>
    {
        /// <summary>
        /// Builds a new list on every call with ten entries in this order: Type, Length1, Radius,
        /// Height, Diameter, Alpha, PlateSide, DistanceFrom, IsDouble, SecondPlateSide. The list
        /// order follows the order of the Add calls, so inserting or moving a block shifts the
        /// position of every later entry.
        /// </summary>
        public static IReadOnlyList<NorroRexPropertyParameter> Parameters()
        {
            List<NorroRexPropertyParameter> properties = new ();

            // Each property is found by its exact, case-sensitive public name, and GetProperty
            // returns null when no such property exists. A renamed property therefore still
            // compiles but yields a pair with a null PropertyInfo.
            PropertyInfo typeProperties = typeof(SecDraft_IntermediateStiffener).GetProperty("Type");
            // Unlike the other stiffener wrapper, Type here is a Param_String, so it is taken as
            // text rather than chosen from an enum.
            Param_String type = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Type_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Type_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Type_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(typeProperties, type));

            // The property is named Length1, but its labels come from the Length resource entries.
            PropertyInfo lenghtP = typeof(SecDraft_IntermediateStiffener).GetProperty("Length1");
            Param_Number lenght = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Length_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Length_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Length_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(lenghtP, lenght));

            // Despite the variable name LengtgL2, this block binds the Radius property and uses
            // the Radius labels; the property string, not the variable name, decides what is
            // bound.
            PropertyInfo LengtgL2P = typeof(SecDraft_IntermediateStiffener).GetProperty("Radius");
            Param_Number LengtgL2 = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Radius_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Radius_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Radius_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(LengtgL2P, LengtgL2));

            PropertyInfo hgeightP = typeof(SecDraft_IntermediateStiffener).GetProperty("Height");
            Param_Number hgeight = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Height_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Height_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Height_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(hgeightP, hgeight));

            PropertyInfo diameterP = typeof(SecDraft_IntermediateStiffener).GetProperty("Diameter");
            Param_Number diameter = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Diameter_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Diameter_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Diameter_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(diameterP, diameter));

            // Alpha is a plain number parameter like Length1, Radius, Height and Diameter.
            PropertyInfo alphaP = typeof(SecDraft_IntermediateStiffener).GetProperty("Alpha");
            Param_Number alpha = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Alpha_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Alpha_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.Alpha_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(alphaP, alpha));

            PropertyInfo plateSideP = typeof(SecDraft_IntermediateStiffener).GetProperty("PlateSide");
            // PlateSide is exposed as an EnumParam whose constructor receives the enum value cast
            // from the integer 2.
            EnumParam<PlateSide> plateSide = new((PlateSide)2)
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.PlateSide_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.PlateSide_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.PlateSide_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(plateSideP, plateSide));

            PropertyInfo distanceFromP = typeof(SecDraft_IntermediateStiffener).GetProperty("DistanceFrom");
            // DistanceFrom uses the eEnd enum, and its constructor likewise receives the value
            // cast from 2.
            EnumParam<eEnd> distanceFrom = new((eEnd)2)
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.DistanceFrom_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.DistanceFrom_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.DistanceFrom_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(distanceFromP, distanceFrom));

            PropertyInfo donbleP = typeof(SecDraft_IntermediateStiffener).GetProperty("IsDouble");
            // IsDouble is the only boolean parameter in the list.
            Param_Boolean donble = new()
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.IsDouble_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.IsDouble_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.IsDouble_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(donbleP, donble));

            PropertyInfo secondPlateSideP = typeof(SecDraft_IntermediateStiffener).GetProperty("SecondPlateSide");
            // SecondPlateSide reuses the PlateSide enum with the same constructor value as the
            // first plate side, and it is added last.
            EnumParam<PlateSide> secondPlateSide = new((PlateSide)2)
            {
                Name = Pangolin.Resources.Strings.Struct.IntermediateStiffener.SecondPlateSide_Name,
                NickName = Pangolin.Resources.Strings.Struct.IntermediateStiffener.SecondPlateSide_NickName,
                Description = Pangolin.Resources.Strings.Struct.IntermediateStiffener.SecondPlateSide_Description,
                Access = GH_ParamAccess.item
            };
            properties.Add(new NorroRexPropertyParameter(secondPlateSideP, secondPlateSide));


            // Returned as IReadOnlyList. Because each call builds a new List, one caller changing
            // its copy does not affect what other callers receive.
            return properties;
        }

        /// <summary>
        /// Leaves Value null, giving a wrapper with no stiffener in it.
        /// </summary>
        public IntermediateStiffenerType()
        {
            Value = null;
        }

        /// <summary>
        /// Stores the given object as it is, without checking it, so null is accepted.
        /// </summary>
        public IntermediateStiffenerType(SecDraft_IntermediateStiffener value)
        {
            Value = value;
        }

        /// <summary>
        /// Takes Value from source, so a null source throws NullReferenceException here.
        /// </summary>
        public IntermediateStiffenerType(IntermediateStiffenerType source)
        {
            Value = source.Value;
        }
        /// <summary>
        /// Goes through the copy constructor, so the new wrapper receives whatever that constructor
        /// assigns from this one's Value.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new IntermediateStiffenerType(this);
        }
        /// <summary>
        /// Returns false for every Q and never writes target.
        /// </summary>
        protected override bool CastToDerived<Q>(ref Q target)
        {
            return false;
        }
        /// <summary>
        /// TypeName returns the IntermediateStiffenerNick string, and TypeDescription below returns
        /// IntermediateStiffenerName.
        /// </summary>
        public override string TypeName
        {
            get { return Pangolin.Resources.Strings.Struct.IntermediateStiffener.IntermediateStiffenerNick; }
        }
        public override string TypeDescription
        {
            get { return Pangolin.Resources.Strings.Struct.IntermediateStiffener.IntermediateStiffenerName; }
        }
    }
}
