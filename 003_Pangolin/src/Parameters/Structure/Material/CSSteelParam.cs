using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Pangolin.DataTypes.Structure.Material;
using Pangolin.Resources.Strings.Struct;
using Rhino.DocObjects;
using Rhino.Geometry;
using DalraVan.ModelObjects.Material;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Pangolin.Resources.Strings.Struct.Steel;
using Grasshopper.GUI.HTML;

namespace Pangolin.Parameters.Structure.Material
{
    /// <summary>
    /// Represents a parameter for steel materials within the Norrorex framework.
    /// </summary>
    /// <remarks>The <see cref="CSSteelParam"/> class is used to manage and configure steel material
    /// properties in structural modeling. It is designed to work seamlessly within the Norrorex framework and supports
    /// integration with platforms such as Grasshopper.</remarks>
    public class CSSteelParam : BaseCSParam<SteelType, ISteel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSSteelParam"/> class.
        /// </summary>
        /// <remarks>The <see cref="CSSteelParam"/> class is used to define steel materials in the
        /// Norrorex framework.</remarks>
        public CSSteelParam()
          : base(SteelName, SteelNick, SteelDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a4db549d-8293-48f3-97ab-83ef8ae4d13f");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SteelParameter;

        /// <summary>
        /// Gets the Exposure level of the component, determining its visibility in the Grasshopper UI.
        /// </summary>
        /// <remarks>The Exposure property controls how visible the component is in the Grasshopper UI, 
        /// with options ranging from <see cref="GH_Exposure.primary"/> (the most visible)  
        /// to <see cref="GH_Exposure.hidden"/> (the least visible).</remarks>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
    }
}
