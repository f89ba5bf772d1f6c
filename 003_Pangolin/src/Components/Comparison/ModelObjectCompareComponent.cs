/*
 * Compares two model objects of exactly the same runtime type property by property. It outputs
 * three parallel lists: the names of properties that differ, the first object's values and the
 * second object's values, all as strings. The list of properties comes from DeconstructParameters
 * for the first object's type. Properties that hold nested model objects are not compared; each
 * one adds an error message instead. Invalid or mismatched inputs produce one error and no
 * outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using DalraVan.ModelObjects.General;
using Pangolin.Components.General;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using Strings = Pangolin.Resources.Strings.General.ModelObjectCompare;
using CompareObject = Pangolin.Properties.Resources;
using Pangolin.Components.DynamicComponent;

namespace Pangolin.Components.Comparison
{
    public class ModelObjectCompareComponent : CSComponent
    {
        public ModelObjectCompareComponent() : base(Strings.ModelObjectCompareComponent_Name, Strings.ModelObjectCompareComponent_NickName, Strings.ModelObjectCompareComponent_Description, "Pangolin", "06 | Model")
        { }
        public override Guid ComponentGuid => new Guid(Strings.Component_Guid);

        protected override System.Drawing.Bitmap Icon => CompareObject.CompareObjectComponent;

        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            // Both inputs use item access, so each solve compares one pair of objects.
            inputManager.AddParameter(new CSModelObjectParam() { Access = GH_ParamAccess.item },
                "Model Object 1", "MO1", "NorroRex model object.", GH_ParamAccess.item);
            inputManager.AddParameter(new CSModelObjectParam() { Access = GH_ParamAccess.item },
                "Model Object 2", "MO2", "NorroRex model object.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager outputManager)
        {
            #region Output Parameters
            outputManager.Register_StringParam(Strings.Attribute_Name,
                Strings.Attribute_NickName,
                Strings.Attribute_Description, GH_ParamAccess.list);

            outputManager.Register_StringParam(Strings.Value_Name1,
                Strings.Value_NickName1,
                Strings.Value_Description1, GH_ParamAccess.list);

            outputManager.Register_StringParam(Strings.Value_Name2,
                Strings.Value_NickName2,
                Strings.Value_Description2, GH_ParamAccess.list);
            #endregion
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            // Both inputs must be read successfully and be non-null before anything is compared.
            if (!AreInputObjectsValid(dataAccess, out IModelObject modelObjectA, out IModelObject modelObjectB))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.Invalid_ErrorMessage);
                return;
            }

            // Requires the exact same runtime type; an object and an instance of its subclass are
            // rejected.
            if (!modelObjectA.GetType().Equals(modelObjectB.GetType()))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.DifferentTypes_ErrorMessage);
                return;
            }

            List<string> attributes = new List<string>();
            List<string> values1 = new List<string>();
            List<string> values2 = new List<string>();
            // Although named as warnings, these messages are raised at Error level below.
            List<string> warningMessages = new List<string>();

            GetDifferences(modelObjectA, modelObjectB,
                            ref attributes, ref values1, ref values2,
                            ref warningMessages);

            // Empty or null messages are dropped before being shown.
            warningMessages.Where(line => !string.IsNullOrEmpty(line)).ToList().ForEach(line => AddRuntimeMessage(GH_RuntimeMessageLevel.Error, line));

            // Outputs follow registration order, so the three lists share one index per differing
            // property.
            int index = 0;
            dataAccess.SetDataList(index++, attributes);
            dataAccess.SetDataList(index++, values1);
            dataAccess.SetDataList(index++, values2);
        }

        /// <summary>
        /// The lists are passed by ref but are only appended to. Properties are taken from
        /// objectA's type, so the caller must make sure objectB has the same type.
        /// </summary>
        internal static void GetDifferences(IModelObject objectA, IModelObject objectB,
                                            ref List<string> attributes, ref List<string> values1,
                                            ref List<string> values2, ref List<string> warningMessages)
        {
            var propertyParameters = DeconstructParameters.GetParameterList(objectA.GetType());

            foreach (NorroRexPropertyParameter param in propertyParameters)
            {
                var valueA = param.Property.GetValue(objectA);
                var valueB = param.Property.GetValue(objectB);

                // When exactly one value is null, the pair falls through to Equals and is
                // reported. The null side prints as an empty string, so A = 5.0 and B = null give
                // the row "5" and "".
                if (valueA is null && valueB is null)
                    continue;

                // Only a pair where both values are ModelObject is skipped with a message; if just
                // one is, it is compared with Equals.
                if (valueA is ModelObject && valueB is ModelObject)
                {
                    warningMessages.Add(param.Parameter.Name + " attribute can not be compared with single object comparer.");
                }
                else if (!Equals(valueA, valueB))
                {
                    attributes.Add(param.Parameter.Name);
                    values1.Add($"{valueA}");
                    values2.Add($"{valueB}");
                }
            }
        }

        private bool AreInputObjectsValid(IGH_DataAccess dataAccess, out IModelObject modelObjectA, out IModelObject modelObjectB)
        {
            modelObjectA = null;
            modelObjectB = null;

            int index = 0;
            if (!dataAccess.GetData(index++, ref modelObjectA) ||
               !dataAccess.GetData(index++, ref modelObjectB))
                return false;

            // A successful read can still yield null, so the null check is needed in addition to
            // the GetData results.
            return !(modelObjectA is null || modelObjectB is null);
        }
    }
}
