/*
 * Turns a section's items into Poly2Tri polygons with holes, triangulates them, and re-centers
 * them on the section's combined centroid. Each item's geometry polygon passes through GetOutline
 * and ConvertOutline, where arcs become chords, and then through GetTriangulation, while area and
 * centroid are summed. After the loop, every outline point and every hole point is shifted by the
 * negated centroid. As a result, the stored polygons are relative to that centroid, but
 * CenterOfMass keeps the original coordinates.
 */
using System;
using System.Collections.Generic;
using DalraVan.CsMath;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Sections;
using DalraVan.Util.Poly2Tri;
using Polygon = DalraVan.Util.Poly2Tri.Polygon;

namespace DalraVan.Util
{
    public class CrossSection
    {
        public Point3D CenterOfMass { get; }
        public BoundingBox BoundingBox { get; }
        public IReadOnlyDictionary<SectionItem, Polygon> SectionPolygons { get; } = new Dictionary<SectionItem, Polygon>();

        public CrossSection(Section section)
        {
            var sectionItems = section?.GetBackRefHoldersWhere<SectionItem>(ModelObjects.General.eReferenceType.eOwnedBy);

            Dictionary<SectionItem, Polygon> sectionPolygons = new Dictionary<SectionItem, Polygon>();
            var totalArea = 0.0;
            var totalAreaWithDecidedDirection = 0.0;
            // Running sums of centroid times area. Dividing them by the total area gives the
            // area-weighted centroid. For example, areas 2 and 6 with centroids (0,0) and (4,0)
            // give X = (0 + 24) / 8 = 3.
            Point2D centerOfMass = new Point2D();
            Point2D localCenterOfMass = new Point2D();
            foreach (var sectionItem in sectionItems)
            {
                var sectionPolygon = GetOutline(sectionItem.Polygon);
                // Triangulation, area and centroid all use the item's original coordinates,
                // because translation happens only after this loop.
                GetTriangulation(sectionPolygon);
                var area = sectionPolygon.GetArea();
                totalArea += area;
                totalAreaWithDecidedDirection += area;
                localCenterOfMass = sectionPolygon.GetCentroid();
                centerOfMass.X += (localCenterOfMass.X * area);
                centerOfMass.Y += (localCenterOfMass.Y * area);
                sectionPolygons.Add(sectionItem, sectionPolygon);
            }
            CenterOfMass = new Point3D(centerOfMass.X / totalAreaWithDecidedDirection, (float)(centerOfMass.Y / totalAreaWithDecidedDirection), 0);
            // Min starts at float.MaxValue and Max at float.MinValue, so the first point compared
            // lies outside the box and expands it; hole points are never added to the box.
            this.BoundingBox = new BoundingBox(new Point3D(float.MaxValue, float.MaxValue, 0), new Point3D(float.MinValue, float.MinValue, float.MinValue));

            foreach (var section_sectionPoly in sectionPolygons)
            {
                foreach (var p in section_sectionPoly.Value.Points)
                {
                    p.Translate(-this.CenterOfMass.X, -this.CenterOfMass.Y);
                    if (this.BoundingBox.Min.X > p.X)
                        this.BoundingBox += new Point3D(p.X, p.Y, 0);
                    else if (this.BoundingBox.Min.Y > p.Y)
                        this.BoundingBox += new Point3D(p.X, p.Y, 0);
                    else if (this.BoundingBox.Max.X < p.X)
                        this.BoundingBox += new Point3D(p.X, p.Y, 0);
                    else if (this.BoundingBox.Max.Y < p.Y)
                        this.BoundingBox += new Point3D(p.X, p.Y, 0);
                }

                if (section_sectionPoly.Value.Holes is not null)
                {
                    foreach (var hole in section_sectionPoly.Value.Holes)
                    {
                        foreach (var p in hole.Points)
                        {
                            p.Translate(-this.CenterOfMass.X, -this.CenterOfMass.Y);
                        }
                    }
                }
            }

            this.SectionPolygons = sectionPolygons;
        }

        /// <summary>
        /// Converts the outer boundary, then adds one hole polygon for each hole of the source
        /// polygon, and converts each hole the same way.
        /// </summary>
        static private Polygon GetOutline(ModelObjects.Geometry.Polygon csPoly)
        {
            Polygon result = new Polygon(ConvertOutline(csPoly));
            foreach (var hole in csPoly.Holes)
            {
                result.AddHole(new Polygon(ConvertOutline(hole)));
            }

            return result;
        }

        static private List<PolygonPoint> ConvertOutline(ModelObjects.Geometry.Polygon csPoly)
        {
            List<PolygonPoint> outline = new List<PolygonPoint>();
            foreach (var edge in csPoly.Edges)
            {
                outline.Add(new PolygonPoint(edge.StartNode.X, edge.StartNode.Y));
                if (edge is Arc arc)
                {
                    // Splits each arc into an even number n of chords of about π/8 each. A π/2 arc
                    // gives 4 / 2 = 2, plus 0.5, truncated to 2, so n = 4. A π arc gives n = 8. An
                    // arc under π/8 gives n = 0, so only its start node is kept.
                    var n = 2 * (int)(Math.Round(arc.AngleRadian / (Math.PI / 8) / 2, 6) + 0.5);
                    for (int i = 1; i < n; i++)
                    {
                        // Only interior points are added, since i runs from 1 to n - 1; the arc's
                        // end point is not added because each edge contributes only its start
                        // node.
                        double s = (double)i / n;
                        Point3D pointOnArc;
                        arc.EvaluateEdgeAtParameter(out pointOnArc, s);
                        outline.Add(new PolygonPoint(pointOnArc.X, pointOnArc.Y));
                    }
                }
            }
            return outline;
        }

        /// <summary>
        /// Runs Poly2Tri's sweep triangulation on the polygon and returns nothing; MeshFactory
        /// later reads the result through the polygon's Triangles.
        /// </summary>
        static private void GetTriangulation(Polygon sectionPolygon)
        {
            DTSweepContext tcx = new DTSweepContext();
            tcx.PrepareTriangulation(sectionPolygon);
            DTSweep.Triangulate(tcx);
        }
    }
}
