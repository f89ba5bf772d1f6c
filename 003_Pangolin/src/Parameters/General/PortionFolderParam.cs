/*
 * Grasshopper parameter that passes portion folders between components, built on the shared
 * BaseCSParam base with fixed names, category, single-item access, icon and panel placement.
 */
using System;
using System.Drawing;
using Pangolin.DataTypes.General;
using static Pangolin.Resources.Strings.General.PortionFolder;
using Grasshopper.Kernel;
using DalraVan.ModelObjects.General.Portions;

namespace Pangolin.Parameters.General
{
    public class PortionFolderParam : BaseCSParam<PortionFolderType, PortionFolder>
    {
        public PortionFolderParam() : base(PortionFolder_Name, PortionFolder_Nick, PortionFolder_Description, "Pangolin", "00 | Parameters", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// Grasshopper stores this GUID in saved definitions, so changing it breaks loading of
        /// existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("155eaaf2-7c65-46c2-b201-b6c6a546b41d");

        protected override Bitmap Icon => Properties.Resources.PortionFolderParameter;

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
