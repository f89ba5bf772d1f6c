/*
 * A Grasshopper component that builds a reinforced-concrete section from one chosen section macro.
 * It offers the macros from SectionMacroDescriptor whose type implements IRCSelfBuild and that are
 * not hidden. SolveInstanceMacro reads four fixed inputs, then one input per macro parameter and
 * per stiffener in descriptor order. It creates the macro, sets its values through each
 * descriptor's setter, and calls BuildSection. When the component already owns a section at
 * modifyIndex, that section is handed to BuildSection for reuse, and the result is stamped with
 * the component's instance guid.
 */
using Pangolin.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Parameters.Structure.Sections;
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections;
using Pangolin.DataTypes.Structure;
using DalraVan.ModelObjects.Material;

namespace Pangolin.Components.Structure
{
    public class RCMacroComponent : BaseMacroComponent
    {
        /// <summary>
        /// Rebuilt from the descriptor on every access, keeping only non-hidden macros that
        /// implement IRCSelfBuild.
        /// </summary>
        internal static IReadOnlyDictionary<SectionMacroCode, MacroDesc> RCMacroTypes =>
            SectionMacroDescriptor.Instance.Macros
            .Where(kv => typeof(IRCSelfBuild).IsAssignableFrom(kv.Value.SectionMacroType) && !kv.Value.MacroAttribute.Hidden)
            .ToDictionary(kv => kv.Key, kv => kv.Value);

        public RCMacroComponent() : base(Pangolin.Resources.Strings.Struct.Section.RCMacroComponent_Name, Pangolin.Resources.Strings.Struct.Section.SectionNick,
        Pangolin.Resources.Strings.Struct.Section.RCMacroComponent_Desc, "Pangolin", "03 | Section", RCMacroTypes) { }

        public override Guid ComponentGuid => new Guid("95843547-4ed7-48b5-8d37-159b9258cfc0");

        private string appliedElasticityParamName = "AppliedElasticity";

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Counts the fixed inputs so the enum parameter is registered at its own position,
            // which is index 2.
            var paramIndex = 0;
            //name
            pManager.AddTextParameter("Name", "N", "Name of the section.", GH_ParamAccess.item);
            paramIndex++;
            //material
            pManager.AddParameter(new CSConcreteParam(), "Material", "M", "NorroRex Concrete Material of section", GH_ParamAccess.item);
            paramIndex++;
            //appliedElasticity
            this.AddEnumParam(pManager, paramIndex, appliedElasticityParamName, "AE", "Applied expected value of elasticity modulus", GH_ParamAccess.item, AppliedElasticity.ElasticMod_Ecm);
            paramIndex++;
            //creepRatio
            pManager.AddNumberParameter("CreepRatio", "CR", "Creep ratio (fi.ef) for calculating Effective Elastic modulus", GH_ParamAccess.item, 2);
            paramIndex++;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "The created NorroRex Section.", GH_ParamAccess.item);
        }

        protected override GH_Goo<Section> SolveInstanceMacro(IGH_DataAccess DA)
        {
            List<double> rawInputDoubles = new List<double>();
            List<SecDraft_Stiffener> StiffenerInstances = new List<SecDraft_Stiffener>();
            string name = null;
            Concrete? concrete = null;
            // A shared input cursor that must follow the registration order: name, material,
            // applied elasticity and creep ratio, then the macro parameters, then the stiffeners.
            // Any missing required input returns null and no section.
            int index = 0;
            double creepRatio = 0;
            if (!DA.GetData(index++, ref name))
            {
                return null;
            }
            if (!DA.GetData(index++, ref concrete))
            {
                return null;
            }
            if (!this.GetEnumParam(index++, out AppliedElasticity appliedElasticity, DA, appliedElasticityParamName))
            {
                return null;
            }
            if (!DA.GetData(index++, ref creepRatio))
            {
                return null;
            }
            //The parameters for the section
            var macroDesc = MacroTypes[this.SectionMacroCode];
            foreach (var param in macroDesc.Params)
            {
                double value = 0;
                // Parameters whose unit is "boolean" are read as bool and stored as 1 or 0, so
                // true becomes 1.
                if (param.MacroParamAttribute.Unit == "boolean") //handing boolean index -> boolean param cannot be just simply cast to a double representation
                {
                    bool v = false;
                    if (!DA.GetData(index++, ref v))
                    {
                        return null;
                    }
                    value = v ? 1 : 0;
                }
                else
                {
                    if (!DA.GetData(index++, ref value))
                    {
                        return null;
                    }
                }
                // Values are stored in the order of Params and later fetched by param.Index, so
                // each Index is expected to equal its position in Params.
                rawInputDoubles.Add(value);
            }
            //The stiffeners
            macroDesc = MacroTypes[this.SectionMacroCode];
            foreach (var stiffener in macroDesc.Stiffeners)
            {
                IGH_Goo stiffenerParam = null;
                SecDraft_Stiffener stiffenerInstance = null;
                // The return value is not checked, so stiffener inputs are optional. An empty
                // input or goo of any other type becomes a null stiffener.
                DA.GetData(index++, ref stiffenerParam);
                if (stiffenerParam is EdgeStiffenerType edgeStiffener)
                {
                    stiffenerInstance = edgeStiffener.Value;
                }
                else if (stiffenerParam is IntermediateStiffenerType intermediateStiffener)
                {
                    stiffenerInstance = intermediateStiffener.Value;
                }
                else
                {
                    stiffenerInstance = null;
                }
                // One entry is added per stiffener, null or not, so the positions match
                // stiffener.Index.
                StiffenerInstances.Add(stiffenerInstance);
            }

            macroDesc = MacroTypes[this.SectionMacroCode];
            var sectionMacro = (SectionMacro)macroDesc.Constructor.Invoke(null);
            macroDesc = MacroTypes[this.SectionMacroCode];
            foreach (var param in macroDesc.Params)
            {
                param.Setter(sectionMacro, rawInputDoubles[param.Index]);
            }
            macroDesc = MacroTypes[this.SectionMacroCode];
            foreach (var stiffener in macroDesc.Stiffeners)
            {
                stiffener.Setter(sectionMacro, StiffenerInstances[stiffener.Index]);
            }

            Section s;
            // Reuses the section this component created at the same position in an earlier solve
            // and advances modifyIndex. An object whose owner guid differs from this instance
            // throws instead.
            if (modifyIndex < ownedCSObjects.Count)
            {
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                s = (Section)ownedCSObjects[modifyIndex++];
                if (sectionMacro is IRCSelfBuild rcSectionMacro)
                {
                    // The existing section is passed in to be rebuilt, and the creep ratio is
                    // narrowed to float.
                    s = rcSectionMacro.BuildSection(concrete, name, appliedElasticity, (float)creepRatio, s);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not build section macro:{sectionMacro.GetType().ToString()}");
                    return null;
                }
            }
            else
            {
                if (sectionMacro is IRCSelfBuild rcSectionMacro)
                {
                    s = rcSectionMacro.BuildSection(concrete, name, appliedElasticity, (float)creepRatio);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Could not build section macro:{sectionMacro.GetType().ToString()}");
                    return null;
                }
            }
            // A null result from BuildSection means the inputs did not describe a valid section.
            if (s == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided parameters resulted in invalid section!");
                return null;
            }
            // The owner guid is stamped so the owner check on a later solve accepts this object.
            s.SetOwnerGuid(InstanceGuid);
            return new SectionType(s);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.RCMacroSectionComponent;
    }
}
