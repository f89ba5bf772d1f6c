using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Pangolin.Resources.Strings.Struct;
using Pangolin.DataTypes;

namespace Pangolin.Parameters
{
    /// <summary>
    /// Represents a parameter for section previews.
    /// </summary>
    /// <remarks>The <see cref="SectionPreviewParam"/> class carries section preview data between
    /// components within Grasshopper's parameter system.</remarks>
    public class SectionPreviewParam : GH_Param<SectionPreviewType>
    {
        /// <summary>
        /// The parameter uses item access, so each section preview travels as one item per data
        /// slot.
        /// </summary>
        public SectionPreviewParam()
          : base(SectionPreview.SectionPreviewName, SectionPreview.SectionPreviewNick, SectionPreview.SectionPreviewDesc, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {

        }

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b2bc06b9-25a3-4a93-aad0-704a6314ce61");

        /// <summary>
        /// Gets the icon shown for this parameter in the Grasshopper editor.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.SectionPreviewParameter;
        /// <summary>
        /// Tertiary places this parameter in the third group of the toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
    }
}
