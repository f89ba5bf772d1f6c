/*
 * Tests for the model comparator and its geometry rules. The first class builds two small models
 * that share a section and its material, then checks how comparing model A with model B sorts
 * beams into added, deleted, changed and unchanged. The second class feeds lines, arcs and
 * polygons straight to the edge and polygon comparators to check position matching, tolerance and
 * hole handling.
 */
using DalraVan.CsMath;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using ModelComparer.ModelComparison;
using ModelComparer.ObjectComparators;
using Xunit;

namespace Pangolin.Tests
{
    public class ModelComparisonTests
    {
        /// <summary>
        /// Static, so both models in a test hold this same instance; the later Assert.Same checks
        /// the removed beam still points to it by reference.
        /// </summary>
        private static readonly Section Ipe = new Section
        {
            Name = "IPE 200",
            Material = new Steel("S235", 210000, 0.3, 1.2e-5, 1.2e-5, 7850, 235, 215, 360, 340, 40, 80)
        };

        /// <summary>
        /// Beam on the global X axis at y = z = 0, with default releases at both ends, so beams
        /// differ only by their X span.
        /// </summary>
        private static Beam BeamAlongX(double from, double to)
            => new Beam(new Line(new Point3D(from, 0, 0), new Point3D(to, 0, 0)), Ipe, new Release(), new Release());

        private static NorroRexModel Model(params ModelObject[] objects)
        {
            var model = new NorroRexModel();
            model.Add(objects);
            return model;
        }

        [Fact]
        public void Compare_ReportsAddedDeletedAndChanged()
        {
            var kept = BeamAlongX(0, 5);
            var removed = BeamAlongX(5, 10);
            var moved = BeamAlongX(0, 6);
            // Sharing the kept beam's guid makes the test expect this pair in ChangedA and
            // ChangedB, not as one deletion plus one addition.
            moved.InstanceGuid = kept.InstanceGuid;
            var added = BeamAlongX(10, 15);
            // Section and material go into both models so they exist on both sides and can be
            // expected among the unchanged objects.
            var a = Model(Ipe, Ipe.Material.AsModelObject, kept, removed);
            var b = Model(Ipe, Ipe.Material.AsModelObject, moved, added);

            var result = new NorroRexModelComparator.Builder().Build().Compare(a, b);

            Assert.Equal(new ModelObject[] { added }, result.Added.AsList.OfType<Beam>());
            Assert.Equal(new ModelObject[] { kept }, result.ChangedA.AsList.OfType<Beam>());
            Assert.Equal(new ModelObject[] { moved }, result.ChangedB.AsList.OfType<Beam>());
            Assert.Contains(Ipe, result.Unchanged.AsList);
            // The removed beam still references the section both models share: it must be
            // reported as deleted, and model A must be left intact.
            Assert.Equal(new ModelObject[] { removed }, result.Deleted.AsList.OfType<Beam>());
            Assert.Same(Ipe, removed.Section);
            // Comparing must not remove anything from A, which still holds kept and removed.
            Assert.Equal(2, a.GetObjectList<Beam>().Count);
        }
    }

    public class ComparatorRuleTests
    {
        private static Line LineXY(double x1, double y1, double x2, double y2)
            => new Line(new Point3D(x1, y1, 0), new Point3D(x2, y2, 0));

        private static IEdge[] Square(double x, double y, double size) => new IEdge[]
        {
            LineXY(x, y, x + size, y), LineXY(x + size, y, x + size, y + size),
            LineXY(x + size, y + size, x, y + size), LineXY(x, y + size, x, y)
        };

        /// <summary>
        /// Unit square hole whose corner is at (x, y), inside the 10 by 10 outline.
        /// </summary>
        private static Polygon Hole(double x, double y) => new Polygon(Square(x, y, 1), POLYGON_type.hole);

        private static Polygon Outline(params Polygon[] holes) => new Polygon(Square(0, 0, 10), holes, Guid.Empty);

        [Fact]
        public void Edge_LineNeverMatchesArcWithTheSameEnds()
        {
            var arc = new Arc(1, 0, Math.PI, Plane.GlobalXY, clockwise: false);
            // Chord built from the arc's own end nodes, so only the edge type differs.
            var chord = new Line(arc.StartNode.Value, arc.EndNode.Value);

            Assert.False(new EdgeComparator().PositionsAreEqual(arc, chord));
            Assert.True(new EdgeComparator().PositionsAreEqual(arc, new Arc(1, 0, Math.PI, Plane.GlobalXY, clockwise: false)));
        }

        [Fact]
        public void Edge_ArcsWithTheSameEndsButOtherBulgeDiffer()
        {
            var upper = new Arc(1, 0, Math.PI, Plane.GlobalXY, clockwise: false);
            // Same arguments apart from the direction flag, so the ends match, as the next assert
            // checks, but the arc lies on the other side.
            var lower = new Arc(1, 0, Math.PI, Plane.GlobalXY, clockwise: true);
            Assert.True(upper.StartNode.Value.EqualsWithTolerance(lower.StartNode.Value) && upper.EndNode.Value.EqualsWithTolerance(lower.EndNode.Value));

            Assert.False(new EdgeComparator().PositionsAreEqual(upper, lower));
        }

        /// <summary>
        /// A shift of 0.00005 on the start X and end Y is expected to match while 0.001 is not, so
        /// the tolerance lies between them.
        /// </summary>
        [Theory]
        [InlineData(0.00005, true)]
        [InlineData(0.001, false)]
        public void Edge_PositionsCompareWithinTheGeometricTolerance(double shift, bool equal)
            => Assert.Equal(equal, new EdgeComparator().PositionsAreEqual(LineXY(0, 0, 5, 0), LineXY(shift, 0, 5, shift)));

        [Fact]
        public void Polygon_HolesAreCompared()
        {
            var withHole = Outline(Hole(2, 2));

            Assert.True(new PolygonComparator().AreEqual(withHole, Outline(Hole(2, 2))));
            // An outline without holes must differ from the same outline with one.
            Assert.False(new PolygonComparator().AreEqual(Outline(), withHole));
            // Same hole count but the hole is moved from (2, 2) to (5, 5), so hole position
            // counts.
            Assert.False(new PolygonComparator().AreEqual(withHole, Outline(Hole(5, 5))));
        }
    }
}
