/*
 * Reads seventeen concrete material inputs, checks that every numeric one is strictly positive,
 * and returns a concrete material wrapped for Grasshopper. The inputs are registered and read in
 * the same order through a running index, with the material model read as an enum at position
 * nine. When ownedCSObjects already holds an object at modifyIndex, that object is checked for
 * ownership and overwritten with the new values. Otherwise a fresh material is built from the same
 * values. Any failed read or failed check returns null, so no material is output.
 */
using Grasshopper.Kernel;
using Pangolin.DataTypes;
using Pangolin.DataTypes.Structure.Material;
using Pangolin.Parameters;
using Pangolin.Parameters.Structure.Material;
using Pangolin.Properties;
using Pangolin.Resources.Strings;
using Pangolin.Util;
using DalraVan.ModelObjects.Material;
using System;
using static Pangolin.Resources.Strings.Struct.Concrete;

namespace Pangolin.Components
{
    public class ConcreteComponent : General.CSObjectCreatorComponent<Concrete>
    {
        /// <summary>
        /// Shared by the registration of the enum input and by GetEnumParam when it is read back,
        /// so both refer to the same input name.
        /// </summary>
        private const string materialModelParamName = "MaterialModel";

        public ConcreteComponent() : base(ConcreteComponent_Name, ConcreteNick, ConcreteComponent_Desc, "Pangolin", "02 | Material")
        {
        }

        /// <summary>
        /// Places the component in the secondary group of its tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ConcreteComponent;

        public override Guid ComponentGuid => new("EEBAC71C-3B94-4129-A792-35437DB55396");

        /// <summary>
        /// nextIndex is kept in step with the parameters because AddEnumParam needs the absolute
        /// index at which the material model input is added.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int nextIndex = 0;
            // Name is the only input without a default, so it must be wired or typed in for the
            // solve to run.
            pManager.AddTextParameter("Name", "N", "Name of the concrete material", GH_ParamAccess.item);
            nextIndex++;
            pManager.AddNumberParameter($"Density [kg/m3]", "D", "Density, in kg/m3", GH_ParamAccess.item, 2500.0);
            nextIndex++;
            pManager.AddNumberParameter($"ElasticModulus [N/mm2]", "Ecm", "Secant Elastic modulus, in N/mm2", GH_ParamAccess.item, 27085.0);
            nextIndex++;
            pManager.AddNumberParameter($"ElasticSafetyFactor", "GcE", "Elastic safety factor, gamma.cE, in N/mm2", GH_ParamAccess.item, 1.2);
            nextIndex++;
            pManager.AddNumberParameter($"PoissonFactor", "V", "Poisson factor", GH_ParamAccess.item, 0.2);
            nextIndex++;
            pManager.AddNumberParameter($"ThermalExp [1/°C]", "TE", "Thermal expansion coefficient, in 1/°C", GH_ParamAccess.item, 0.00001);
            nextIndex++;
            pManager.AddNumberParameter($"Fck [N/mm2]", "Fck", "Compression strength, in N/mm2", GH_ParamAccess.item, 12.0);
            nextIndex++;
            pManager.AddNumberParameter($"Fctk [N/mm2]", "Fctk", "Tension strength, in N/mm2", GH_ParamAccess.item, 1.1);
            nextIndex++;
            pManager.AddNumberParameter($"FinalCreep", "FCreep", "Final creep", GH_ParamAccess.item, 2.1);
            nextIndex++;
            // Defaults to the parabola-rectangle diagram; the other inputs keep their defaults
            // whatever model is chosen.
            AddEnumParam(pManager, nextIndex, materialModelParamName, "MM", "Material model type", GH_ParamAccess.item, ConcreteMaterialModelType.DiagramParabolaRect);
            nextIndex++;
            pManager.AddNumberParameter($"YieldStrain1 [1/1000]", "Ec1", "Yield strain #1, in 1/1000", GH_ParamAccess.item, 0.0007);
            nextIndex++;
            pManager.AddNumberParameter($"UltimateStrain1 [1/1000]", "Ecu1", "Ultimate strain #1, in 1/1000", GH_ParamAccess.item, 0.0035);
            nextIndex++;
            pManager.AddNumberParameter($"YieldStrain2 [1/1000]", "Ec2", "Yield strain #2, in 1/1000", GH_ParamAccess.item, 0.0007);
            nextIndex++;
            pManager.AddNumberParameter($"UltimateStrain2 [1/1000]", "Ecu2", "Ultimate strain #2, in 1/1000", GH_ParamAccess.item, 0.0035);
            nextIndex++;
            pManager.AddNumberParameter($"YieldStrain3 [1/1000]", "Ec3", "Yield strain #3, in 1/1000", GH_ParamAccess.item, 0.0007);
            nextIndex++;
            pManager.AddNumberParameter($"UltimateStrain3 [1/1000]", "Ecu3", "Ultimate strain #3, in 1/1000", GH_ParamAccess.item, 0.0035);
            nextIndex++;
            pManager.AddNumberParameter($"Exponent", "Ex", "Exponent", GH_ParamAccess.item, 2.0);
            nextIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSConcreteParam(), ConcreteNick, "C",
                                         $"The created NorroRex concrete material.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Reads the inputs in the order they were registered; nextInput must advance once per
        /// input so every value lands in its own variable.
        /// </summary>
        protected override Grasshopper.Kernel.Types.GH_Goo<Concrete> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int nextInput = 0;
            string name = null;
            double density = 0;
            double elastic = 0;
            double elasticSaftyFactor = 0;
            double poisson = 0;
            double thermal = 0;
            double fck = 0;
            double fctk = 0;
            double finalCreep = 0;
            double epsC1 = 0, epsCu1 = 0, epsC2 = 0, epsCu2 = 0, epsC3 = 0, epsCu3 = 0, exponent = 0;

            if (!DA.GetData(nextInput++, ref name)) { return null; }
            if (!DA.GetData(nextInput++, ref density)) { return null; }
            if (!DA.GetData(nextInput++, ref elastic)) { return null; }
            if (!DA.GetData(nextInput++, ref elasticSaftyFactor)) { return null; }
            if (!DA.GetData(nextInput++, ref poisson)) { return null; }
            if (!DA.GetData(nextInput++, ref thermal)) { return null; }
            if (!DA.GetData(nextInput++, ref fck)) { return null; }
            if (!DA.GetData(nextInput++, ref fctk)) { return null; }
            if (!DA.GetData(nextInput++, ref finalCreep)) { return null; }
            // Returns false and ends the solve when the material model value cannot be read as a
            // ConcreteMaterialModelType.
            if (!GetEnumParam<DalraVan.ModelObjects.Material.ConcreteMaterialModelType>(nextInput++, out ConcreteMaterialModelType model, DA, materialModelParamName)) { return null; }
            if (!DA.GetData(nextInput++, ref epsC1)) { return null; }
            if (!DA.GetData(nextInput++, ref epsCu1)) { return null; }
            if (!DA.GetData(nextInput++, ref epsC2)) { return null; }
            if (!DA.GetData(nextInput++, ref epsCu2)) { return null; }
            if (!DA.GetData(nextInput++, ref epsC3)) { return null; }
            if (!DA.GetData(nextInput++, ref epsCu3)) { return null; }
            if (!DA.GetData(nextInput++, ref exponent)) { return null; }

            // Zero counts as invalid as well as negative values, so for example a Poisson factor
            // of 0 or a thermal coefficient of 0 stops the solve with an error; the name and the
            // material model are not part of this check.
            if (density <= 0
                || elastic <= 0
                || elasticSaftyFactor <= 0
                || poisson <= 0
                || thermal <= 0
                || fck <= 0
                || fctk <= 0
                || finalCreep <= 0
                || epsC1 <= 0
                || epsCu1 <= 0
                || epsC2 <= 0
                || epsCu2 <= 0
                || epsC3 <= 0
                || epsCu3 <= 0
                || exponent <= 0
                )
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All parameters must be greater than 0 to make sense!");
                return null;
            }

            Concrete newObject;
            // Reuses the owned material at modifyIndex while one exists and creates a new one once
            // the list is exhausted.
            bool create = modifyIndex >= ownedCSObjects.Count;
            if (!create)
            {
                // The reused object must carry this component's InstanceGuid; a mismatch aborts
                // the solve with an exception instead of editing another owner's object.
                bool ownerSucceeded = ownedCSObjects[modifyIndex].OwnerGuid == InstanceGuid;
                if (!ownerSucceeded)
                {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                // Advances modifyIndex so the following call looks at the next owned object; every
                // property is then overwritten from the current inputs.
                newObject = (Concrete)ownedCSObjects[modifyIndex++];
                newObject.Name = name;
                newObject.Name = name;
                newObject.Elasticity = elastic;
                newObject.GammacE = elasticSaftyFactor;
                newObject.Poisson = poisson;
                newObject.Thermal = thermal;
                newObject.Fck = fck;
                newObject.Density = density;
                newObject.Fctk = fctk;
                newObject.FinalCreep = finalCreep;
                newObject.ModelType = model;
                newObject.EpsC1 = epsC1;
                newObject.EpsCu1 = epsCu1;
                newObject.EpsC2 = epsC2;
                newObject.EpsCu2 = epsCu2;
                newObject.EpsC3 = epsC3;
                newObject.EpsCu3 = epsCu3;
                newObject.Exponent = exponent;
            }
            else
            {
                // The new material gets the same set of properties as the reuse path, only listed
                // in a different order.
                newObject = new()
                {
                    Name = name,
                    Elasticity = elastic,
                    GammacE = elasticSaftyFactor,
                    Poisson = poisson,
                    Exponent = exponent,
                    Thermal = thermal,
                    Fck = fck,
                    Fctk = fctk,
                    Density = density,
                    FinalCreep = finalCreep,
                    ModelType = model,
                    EpsC1 = epsC1,
                    EpsCu1 = epsCu1,
                    EpsC2 = epsC2,
                    EpsCu2 = epsCu2,
                    EpsC3 = epsC3,
                    EpsCu3 = epsCu3,
                };
            }

            return new ConcreteType(newObject);
        }
    }
}
