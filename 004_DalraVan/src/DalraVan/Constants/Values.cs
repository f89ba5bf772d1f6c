/*
 * Holds shared numeric tolerances, a display number format, a label text size and a default owner
 * Guid.
 */
using System;
using DalraVan.ModelObjects.Geometry;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Material;
using System.Runtime.InteropServices.ComTypes;

namespace DalraVan.Constants
{
    public static class Values
    {
        //Global Values
        public const double EPS = 0.0001;
        public const double PolygonPlanarityTolerance = 0.01;
        public const double LinkPointOnEdgeTolerance = 0.01;
        public static readonly double isColumnLimit = 0.00001;
        public static readonly double EPS_LINE = 2;
        /// <summary>
        /// The "N2" format shows two decimals with group separators; for example, 1234.567 appears
        /// as 1,234.57 under an English culture.
        /// </summary>
        public static readonly string NumericFormat = "N2";
        /// <summary>
        /// Text height of preview labels (as the plate temperature label uses).
        /// </summary>
        public const double LabelFontSize = 12;
        /// <summary>
        /// Parsed once, when the class is first used.
        /// </summary>
        public static readonly Guid DefaultOwner = Guid.Parse("037221d1-0e44-4da2-8c23-6795207e0e6b");
    }
}
