/*
 * Wraps a SectionPreview value as Grasshopper data with localized type names. The default
 * constructor fills in a new SectionPreview rather than null. The value counts as valid only when
 * its MacroCode, read as an integer, is not zero.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using static DalraVan.ModelObjects.Sections.SectionBank;
using SectionPreviewResource = Pangolin.Resources.Strings.Struct.SectionPreview;


namespace Pangolin.DataTypes
{
    public class SectionPreviewType : GH_Goo<SectionPreview>
    {
        public SectionPreviewType()
        {
            Value = new SectionPreview();
        }

        public SectionPreviewType(SectionPreview value)
        {
            Value = value;
        }

        /// <summary>
        /// The copy takes the source's Value.
        /// </summary>
        public SectionPreviewType(SectionPreviewType source)
        {
            Value = source.Value;
        }

        public override IGH_Goo Duplicate()
        {
            return new SectionPreviewType(this);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override string TypeName => SectionPreviewResource.SectionPreviewNick;

        public override string TypeDescription => SectionPreviewResource.SectionPreviewName;

        public override bool IsValid => (int)Value.MacroCode != 0;
    }
}
