using System;

namespace Pangolin.Util
{
    /// <summary>
    /// A static class with constant variables for general use.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Category text of GHCS components as shown in the Grasshopper interface.
        /// </summary>
        public const string PangolinCategory = "Pangolin";

        /// <summary>
        /// ghowner Guid for the grasshopper components
        /// </summary>
        public static Guid GHCSLinkOwnerGuid
        {
            get
            {
                // Fixed identifier; changing it breaks the link to existing owner objects.
                return new Guid("d9abacd6-65f4-47fe-a59c-309881ff7c0f");
            }
        }
        /// <summary>
        /// Grouping text of subcategories in grasshopper components.
        /// </summary>
        /// <remarks>
        /// A component is assigned to a subcategory by rightclicking on the componentname-&gt; Subcategory-&gt; [name of category].
        /// </remarks>
        public static class ComponentSubCategory
        {
            /// <summary>
            /// Subcategory for components that parametrize objects
            /// </summary>
            public const string Parameter = "00 | Parameters";

            /// <summary>
            /// Subcategory for Geometry-related components
            /// </summary>
            public const string Geometry = "01 | Geometry";

            /// <summary>
            /// Subcategory for Material Objects
            /// </summary>
            public const string Material = "02 | Material";

            /// <summary>
            /// Subcategory for Section objects
            /// </summary>
            public const string Section = "03 | Section";

            /// <summary>
            /// Subcategory for most structural objects, like Beams, Nodes, etc.
            /// </summary>
            public const string Structural = "04 | Structural";

            /// <summary>
            /// Subcategory for Load Objects
            /// </summary>
            public const string Load = "05 | Load";

            /// <summary>
            /// Subcategory for the model itself (to assemble the model, import, read results)
            /// </summary>
            public const string Model = "06 | Model";

            /// <summary>
            /// Subcategory for components that calculate stresses and resistances
            /// </summary>
            public const string Calculation = "07 | Calculation";

            /// <summary>
            /// Subcategory for custom file formats
            /// </summary>
            public const string IO = "08 | I/O";

            /// <summary>
            /// Subcategory for components that don't fit to any category
            /// </summary>
            public const string Other = "09 | Other";

            /// <summary>
            /// Subcategory for all components relataed to collapse simulation
            /// </summary>
            public const string Simulation = "10 | Simulation";
        }

    }
}
