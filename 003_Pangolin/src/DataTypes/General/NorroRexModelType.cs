/*
 * Wraps a NorroRexModel as goo and previews it by turning each contained model object into its own
 * Grasshopper object, then delegating to those that can preview. The bounding box and both draw
 * methods rebuild that converted list through ValueAsPreviewDataList, so every call converts the
 * whole model again. Validity and text come from the model itself.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using DalraVan.ModelObjects;
using DalraVan.ModelObjects.General;
using System.Collections.Generic;
using System.Linq;

namespace Pangolin.DataTypes.General
{
    public class NorroRexModelType : GH_Goo<NorroRexModel>, IGH_PreviewData
    {
        public override bool IsValid
        {
            get { return Value.IsValid; }
        }

        public override string TypeName
        {
            get { return "NorroRexModel"; }
        }

        public override string TypeDescription
        {
            get { return "NorroRexModel description"; }
        }


        public override IGH_Goo Duplicate()
        {
            return new NorroRexModelType(this);
        }

        /// <summary>
        /// Duplicates share the same NorroRexModel instance.
        /// </summary>
        private NorroRexModelType(NorroRexModelType source)
        {
            Value = source.Value;
        }

        public NorroRexModelType(NorroRexModel model)
        {
            Value = model;
        }

        public NorroRexModelType()
        {
            Value = new NorroRexModel();
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Only a request for NorroRexModel succeeds. The base conversions are not tried.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(NorroRexModel))
            {
                target = (Q)(object)Value;
                return true;
            }

            return false;
        }

        public List<IGH_PreviewData> ValueAsPreviewDataList
        {
            get
            {
                // Items whose converted form is null or not IGH_PreviewData are dropped silently,
                // so they are neither drawn nor counted in the box.
                var data = new List<IGH_PreviewData>();
                foreach (var item in Value.AsList)
                {
                    var previableObject = Components.Deconstruct.TypeMaps_Helper.CreateNewGHObjectFromModelObject(item) as IGH_PreviewData;
                    if(previableObject != null)
                    {
                        data.Add(previableObject);
                    }
                }

                return data;
            }
        }

        

        /// <summary>
        /// Grasshopper's clipping box for this goo is the union built by Boundingbox.
        /// </summary>
        BoundingBox IGH_PreviewData.ClippingBox { get { return Boundingbox(); } }
        public BoundingBox Boundingbox()
        {
            // Each item's box is merged into this one in place; when there are no previewable
            // items, the default-constructed box is returned unchanged.
            var boundingBox = new BoundingBox();
            foreach (var item in ValueAsPreviewDataList)
            {
                boundingBox.Union(item.ClippingBox);
            }

            return boundingBox;
        }

        /// <summary>
        /// Wires and meshes are drawn item by item with the same arguments, in the model's list
        /// order.
        /// </summary>
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (var item in ValueAsPreviewDataList)
            {
                item.DrawViewportWires(args);
            }
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            foreach (var item in ValueAsPreviewDataList)
            {
                item.DrawViewportMeshes(args);
            }
        }
    }
}
