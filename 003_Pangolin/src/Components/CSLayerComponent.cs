/*
 * Builds one layer object from a name, visibility, lock and type-style flag, plus an optional
 * style color, and outputs it wrapped as a layer item. SolveInstanceDerived updates a layer it
 * already owns while modifyIndex is below the count of ownedCSObjects, and creates a new one
 * tagged with this component's InstanceGuid otherwise. The style color is always written last, so
 * it applies to reused and new layers alike.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes;
using Pangolin.Parameters;
using Pangolin.Parameters.General;
using static Pangolin.Resources.Strings.General.Layer;
using System;
using System.Drawing;
using CSGeneral = DalraVan.ModelObjects.General;


namespace Pangolin.Components
{
    public class CSLayerComponent : General.CSObjectCreatorComponent<CSGeneral.Layer>
    {
        public CSLayerComponent()
            : base(
                 Layer_Name
                , Layer_Nick
                , Layer_ComponentDescription
                , "Pangolin", "09 | Other")
        {

        }

        #region ----------- input descriptions -----------------

        /// <summary>
        /// Used both as the input name and inside the remark text, so renaming it changes both
        /// together.
        /// </summary>
        private static readonly string useTypeStyleStr = "UseTypeStyle";
        #endregion

        #region ------- override proeprties --------

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LayerComponent;

        public override Guid ComponentGuid => new Guid("062b0631-c0d4-47f9-95b6-5d4351fcf67b");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the CSlayer", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Visible", "V", "Should be the layer visible?", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Locked", "L", "Should be the layer locked?", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(useTypeStyleStr, "U", "Should the layer use type styles?", GH_ParamAccess.item, true);
            pManager.AddColourParameter("Color", "C", "Color of the layer style.", GH_ParamAccess.item);
            // Index 4 is the Color input; as an optional input with no default, GetData on it
            // returns false when nothing is connected.
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSLayerParam(), "CSLayer", "La", "The created NorroRex layer.", GH_ParamAccess.item);
        }
        /// <summary>
        /// Returns null as soon as any of the four required inputs cannot be read; the color is not
        /// required.
        /// </summary>
        protected override GH_Goo<CSGeneral.Layer> SolveInstanceDerived(IGH_DataAccess DA)
        {
            int paramIndex = 0;

            string name = null;
            bool visible = false;
            bool locked = false;
            bool useTypeStyle = false;
            // Stays black when no color is given, so the style color then becomes A=255, R=0, G=0,
            // B=0.
            Color styleColor = Color.Black;

            if (!DA.GetData(paramIndex++, ref name)) { return null; }
            if (!DA.GetData(paramIndex++, ref visible)) { return null; }
            if (!DA.GetData(paramIndex++, ref locked)) { return null; }
            if (!DA.GetData(paramIndex++, ref useTypeStyle)) { return null; }
            // The remark appears only when a color is actually supplied and UseTypeStyle is true,
            // since the layer color then has no effect on objects.
            if (DA.GetData(paramIndex++, ref styleColor) && useTypeStyle)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"Note: {useTypeStyleStr} must be set to false for the objects to take on the layer color.");
            }

            CSGeneral.Layer newLayer;
            
            // modifyIndex and ownedCSObjects are inherited state; each reuse advances modifyIndex
            // so the next call takes the next owned object.
            if (modifyIndex < ownedCSObjects.Count)
            {
                // An owned object must carry this component's InstanceGuid; any other owner stops
                // the solve with an exception.
                if (ownedCSObjects[modifyIndex].OwnerGuid != InstanceGuid)
                    throw new Exception("Component instance-object owner object GUID mismatch!");

                newLayer = (CSGeneral.Layer)ownedCSObjects[modifyIndex++];
                newLayer.Name = name;
                newLayer.Visible = visible;
                newLayer.Locked = locked;
                newLayer.UseTypeStyle = useTypeStyle;
            }
            else
            {
                // The constructor receives InstanceGuid, so a later solve can pass the owner check
                // above when this layer is reused.
                newLayer = new CSGeneral.Layer(name, visible, locked, useTypeStyle, InstanceGuid);
            }

           
            // Converts the System.Drawing color channel by channel in A, R, G, B order; on reuse
            // this overwrites the previous style color as well.
            newLayer.Style.Color = new DalraVan.CsMath.Color(styleColor.A, styleColor.R, styleColor.G, styleColor.B);

            return new CSLayerType( newLayer );
        }
            #endregion
    }
}
