/*
 * Base for components whose output is a layered model object. It fixes an optional layer input at
 * the first position, hands the remaining inputs and the solve to subclasses, and puts the chosen
 * layer onto whatever the subclass returns. Subclasses must register and read their own inputs
 * starting from the index they are given, so both sides agree on positions.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.Components.General;
using Pangolin.DataTypes.General;
using Pangolin.Parameters;
using static Pangolin.Resources.Strings.General.Layer;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.General;

namespace Pangolin.Components
{
    public abstract class BaseCSLayeredComponent<T> : CSObjectCreatorComponent<T> where T : ModelObjectWithLayer
    {
        //constructor
        public BaseCSLayeredComponent(string name, string nickName, string description, string category, string subCategory) 
            : base(name, nickName, description, category, subCategory)
        {
        }

        //register params
        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int nextIndex = 0;

            pManager.AddParameter(new CSLayerParam(), Layer_Name, Layer_Nick, Layer_ParameterDescription, GH_ParamAccess.item); pManager[nextIndex++].Optional = true;

            // nextIndex is 1 here, so inputs added by the subclass follow the layer input.
            RegisterInputParamsDerived(pManager, nextIndex);
        }

        protected abstract void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex);
        
        //solve instance
        protected sealed override GH_Goo<T> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int nextIndex = 0;

            // Get Input
            Layer layer = null;
            // If the optional input has no data, layer stays null, which later selects the default
            // layer.
            DA.GetData(nextIndex++, ref layer);

            // Solve Instance
            var result = SolveInstanceLayeredDerived(DA, nextIndex);
            // A null result is returned as is, with no layer set.
            if (result == null)
            {
                return null;
            }

            // Set Layer
            result.Value.SetLayer(layer == null ? SingletonElrofenLayer.Instance.DefaultElrofenLayer : layer, true);

            return result;
        }

        protected abstract GH_Goo<T> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput);
    }
}
