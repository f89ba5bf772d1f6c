using Grasshopper.Kernel;
using Pangolin.DataTypes.Structure.Material;
using DalraVan.ModelObjects.Material;
using System;
using System.Drawing;
using static Pangolin.Resources.Strings.Struct.Concrete;
using DalraVan;
using Grasshopper;
using System.Windows.Forms;
using Grasshopper.GUI;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.HTML;

namespace Pangolin.Parameters.Structure.Material
{
    /// <summary>
    /// Represents a parameter for concrete materials within the Norrorex framework.
    /// </summary>
    /// <remarks>The <see cref="CSConcreteParam"/> class is used to manage and configure concrete material
    /// properties in structural modeling. It is designed to work seamlessly within the Norrorex framework and supports
    /// integration with platforms such as Grasshopper.</remarks>
    public class CSConcreteParam : BaseCSParam<ConcreteType, Concrete>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSConcreteParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="CSConcreteParam"/> class is used to define concrete materials in the
        /// Norrorex framework.</remarks>
        public CSConcreteParam()
          : base(ConcreteName, ConcreteNick, ConcreteDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b2eead72-8772-4303-adc4-e7252a232797");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ConcreteParamter;

        /// <summary>
        /// Gets the Exposure level of the component, determining its visibility in the Grasshopper UI.
        /// </summary>
        /// <remarks>The Exposure property controls how visible the component is in the Grasshopper UI, 
        /// with options ranging from <see cref="GH_Exposure.primary"/> (the most visible)  
        /// to <see cref="GH_Exposure.hidden"/> (the least visible).</remarks>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
    }
}
