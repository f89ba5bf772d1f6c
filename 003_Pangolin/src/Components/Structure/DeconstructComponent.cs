/*
 * A Grasshopper component that takes one model object and exposes its properties as output
 * parameters created at runtime. UpdateParams builds these outputs from DeconstructParameters for
 * InputObjectType and records that type in OutputObjectType. SolveInstance fills the outputs only
 * when the incoming object's type equals OutputObjectType. Otherwise it reports that the outputs
 * are outdated until the Update output button from DeconstructComponentUpdateButton calls
 * UpdateParams. Property values are read by reflection and converted through TypeMaps_Helper, and
 * the input type is saved with the document so Read can rebuild the outputs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Components.DynamicComponent;
using Pangolin.Components.General;
using System;
using System.Collections.Generic;
using System.Drawing;
using DalraVan.ModelObjects.Sections;
using DynamicComponentParameters = Pangolin.Components.DynamicComponent;
using DalraVan.ModelObjects.General;
using Pangolin.DataTypes.General;
using Pangolin.Parameters.General;
using Grasshopper;

namespace Pangolin.Components.Structure
{
    public class DeconstructComponent : CSComponent
    {
        protected const string KEY_InputTypeCode = "DeconstructComponent_InputTypeCode";

        /// <summary>
        /// Set from the incoming object on every solve that has input, and from the saved type in
        /// Read.
        /// </summary>
        public Type InputObjectType { get; set; }
        /// <summary>
        /// Set only by UpdateParams and null on a new component. The first object fed to a new
        /// component therefore always reports the outputs as outdated.
        /// </summary>
        public Type OutputObjectType { get; set; }

        protected override Bitmap? Icon => Properties.Resources.DeconstructComponent;

        public override Guid ComponentGuid => ComponentGuidStatic;

        public static Guid ComponentGuidStatic
        {
            get
            {
                return new Guid(Pangolin.Resources.Strings.Deconstruct.DeconstructGuids.DeconstructComponentGuid);
            }
        }
        /// <summary>
        /// Holds only the outputs added by AddDynamicParameter. These are the ones
        /// ClearDynamicParameters removes and the full-names handler renames.
        /// </summary>
        protected List<IGH_Param> DynamicParameters { get; } = new List<IGH_Param>();
        public DeconstructComponent() : base(Pangolin.Resources.Strings.Deconstruct.ModelObjectRes.DeconstructComponent_Name,
            Pangolin.Resources.Strings.Deconstruct.ModelObjectRes.DeconstructComponent_Nick,
            Pangolin.Resources.Strings.Deconstruct.ModelObjectRes.DeconstructComponent_Desc,
            "Pangolin", "09 | Other")
        {
            // Subscribes to a static settings event, so every instance reacts when the canvas
            // full-names option changes.
            Grasshopper.CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
        }
        public override void CreateAttributes()
        {
            // Replaces the default attributes with ones that draw and handle the Update output
            // button.
            m_attributes = new DeconstructComponentUpdateButton(this);
        }
        protected override void RegisterInputParams(GH_InputParamManager inputManager)
        {
            inputManager.AddParameter(new Parameters.CSModelObjectParam() { Access = GH_ParamAccess.item });
        }
        /// <summary>
        /// No fixed outputs are registered; every output comes from UpdateParams.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            if (IsInputObjectValid(dataAccess,out var inputObject))
            {
                if (OutputObjectType == InputObjectType)
                {
                    inputObject = BuildProxyFromSpecialObjectsIfNeeded(inputObject);
                    // Outputs are set by name, so the list returned here has to give the same
                    // names that UpdateParams registered for this type.
                    foreach (var parameter in DynamicComponentParameters.DeconstructParameters.GetParameterList(InputObjectType))
                    {
                        FillDynamicOutput(parameter, inputObject, dataAccess);
                    }
                }
            }
        }

        /// <summary>
        /// A Section is wrapped in SectionGrasshopperProxy before its properties are read; any
        /// other object passes through unchanged.
        /// </summary>
        private IModelObject BuildProxyFromSpecialObjectsIfNeeded(IModelObject specialObject)
        {
            IModelObject resultObject;
            if (specialObject is Section section)
            {
                resultObject = new Pangolin.Components.Deconstruct.SectionGrasshopperProxy(section);
            }
            else
            {
                resultObject = specialObject;
            }
            return resultObject;
        }

        public void FillDynamicOutput(NorroRexPropertyParameter parameter, IModelObject inputObject, IGH_DataAccess dataAccess)
        {
            // A property that reads as null leaves its output unset for this solve.
            var propertyValue = parameter.Property.GetValue(inputObject);
            if (propertyValue is not null)
            {
                SetOutputData(parameter, propertyValue, dataAccess);
            }
        }
        public void SetOutputData(NorroRexPropertyParameter parameter, object propertyValue, IGH_DataAccess dataAccess)
        {
            // Item outputs receive one converted goo and list outputs a converted list, both
            // addressed by the name from GetParamsActualName. Tree access only reports an error.
            switch (parameter.Parameter.Access)
            {
                case GH_ParamAccess.item:
                    dataAccess.SetData(GetParamsActualName(parameter), Deconstruct.TypeMaps_Helper.GetSingleParamObjectFromAPIObject(propertyValue));
                    break;
                case GH_ParamAccess.list:
                    dataAccess.SetDataList(GetParamsActualName(parameter), Deconstruct.TypeMaps_Helper.GetListParamObjectFromAPIObject(propertyValue));
                    break;
                case GH_ParamAccess.tree:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Incorrect input datatype!");
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Runs three checks in order: the input can be read as CSModelObjectType, its type matches
        /// OutputObjectType, and DeconstructParameters supports it. Each failure adds an error and
        /// returns false with a null object.
        /// </summary>
        public bool IsInputObjectValid(IGH_DataAccess DA, out IModelObject objectToDeconstruct)
        {
            objectToDeconstruct = null;
            CSModelObjectType csType = new CSModelObjectType();
            if(!DA.GetData(0, ref csType))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can be only used with Model Objects!");
                return false;
            }
            // Stored before the outdated check so that a later click on the button builds outputs
            // for this new type.
            InputObjectType = csType.Value.GetType();
            if(InputObjectType != OutputObjectType)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The output type is outdated. Click on Update output button to use this component.");
                return false;
            }
            if(!DynamicComponentParameters.DeconstructParameters.TypeIsSupported(InputObjectType))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The introduced Model Object cannot be deconstructed.");
                return false;
            }
            objectToDeconstruct = csType.Value;
            return true;
        }
        /// <summary>
        /// Picks Name when canvas full names are off and NickName when they are on, in step with
        /// the exchange done by SwapIfNecessary. A null parameter gives an empty string.
        /// </summary>
        internal string GetParamsActualName(NorroRexPropertyParameter parameter)
        {
            if(parameter == null)
            {
                return string.Empty;
            }
            if (!Grasshopper.CentralSettings.CanvasFullNames)
            {
                return parameter.Parameter.Name;
            }
            return parameter.Parameter.NickName;
        }
        /// <summary>
        /// Does nothing when the outputs already match the input type or that type is unsupported.
        /// Otherwise it rebuilds every dynamic output, records the type, and expires the solution
        /// so SolveInstance runs again with matching types.
        /// </summary>
        public void UpdateParams()
        {
            if (OutputObjectType == InputObjectType)
            {
                return;
            }
            if (!DynamicComponentParameters.DeconstructParameters.TypeIsSupported(InputObjectType))
            {
                return;
            }
            ClearDynamicParameters();
            foreach (var property in DynamicComponentParameters.DeconstructParameters.GetParameterList(InputObjectType))
            {
                AddDynamicParameter(property.Parameter);
            }
            OutputObjectType = InputObjectType;
            // Without this recompute the new outputs would stay empty until the next input change.
            ExpireSolution(true);
        }

        private void HandleCanvasFullNamesChanged()
        {
            DynamicParameters.ForEach(param =>
            {
                SwapIfNecessary(param);
            });
        }

        private void SwapIfNecessary(IGH_Param param)
        {
            // After this call the longer text sits in NickName exactly when CanvasFullNames is
            // true.
            if (IsFullNameDisplayed(param) != Grasshopper.CentralSettings.CanvasFullNames)
            {
                var swap = param.NickName;
                param.NickName = param.Name;
                param.Name = swap;
            }
        }

        /// <summary>
        /// Uses string length to tell the names apart. For Name "Height" and NickName "H" it gives
        /// false; equal lengths count as true.
        /// </summary>
        private bool IsFullNameDisplayed(IGH_Param param) => param.Name.Length > param.NickName.Length ? false : true;
        private void AddDynamicParameter(IGH_Param param)
        {
            // Names are aligned to the current setting before the output is registered.
            SwapIfNecessary(param);
            Params.RegisterOutputParam(param);
            DynamicParameters.Add(param);
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }
        private void ClearDynamicParameters()
        {
            foreach (var param in DynamicParameters)
            {
                Params.UnregisterOutputParameter(param);
            }
            DynamicParameters.Clear();
            Params.OnParametersChanged();
            OnDisplayExpired(true);
        }
        /// <summary>
        /// Stores the input type by assembly-qualified name, or an empty string when there is none,
        /// so Read can resolve it again.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (InputObjectType != null)
            {
                writer.SetString(KEY_InputTypeCode, InputObjectType.AssemblyQualifiedName);
            }
            else
            {
                writer.SetString(KEY_InputTypeCode, "");
            }
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string typeCode = "";
            reader.TryGetString(KEY_InputTypeCode, ref typeCode);
            if (typeCode != "")
            {
                // Type.GetType returns null when the saved type cannot be resolved. Read then
                // returns false without reading the base data.
                Type? type = Type.GetType(typeCode);
                if (type != null)
                {
                    InputObjectType = type;
                    // OutputObjectType is null on a freshly loaded component, so this rebuilds the
                    // outputs for the saved type before base.Read restores the rest of the stored
                    // state.
                    UpdateParams();
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // An empty saved type leaves the component with no dynamic outputs.
                InputObjectType = null;
            }
            // The layout is refreshed so the button area is recomputed after the outputs change.
            m_attributes.ExpireLayout();
            m_attributes?.PerformLayout();
            return base.Read(reader);
        }
    }
}
