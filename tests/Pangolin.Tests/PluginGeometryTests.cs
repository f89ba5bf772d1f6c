/*
 * Tests that drive the plug-in's geometry, layer, name, model and file-loader components through
 * the host helpers. Each component is made by the component server, given typed-in values by input
 * index or wired to another component in the same document, and then solved. Its outputs and
 * runtime messages are then read back. Closed and Sector build the Rhino curves that the polygon
 * tests feed in. Tests that wire components add each later one to the first one's document,
 * because wiring only links objects that are solved together. File tests write to a uniquely named
 * temp file and delete it once it has been loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using Grasshopper;
using Grasshopper.Kernel;
using Pangolin.Components;
using Pangolin.Components.General;
using Rhino.Geometry;
using Xunit;
using Arc = DalraVan.ModelObjects.Geometry.Arc;
using Line = DalraVan.ModelObjects.Geometry.Line;

namespace Pangolin.Tests
{
    /// <summary>
    /// The geometry, layer, model and file-loader jobs as the host drives them: components made by the component
    /// server, inputs set or wired, the document solved, outputs and messages read.
    /// </summary>
    public class PluginGeometryTests
    {
        /// <summary>
        /// Reads the values as x, y pairs in the XY plane and repeats the first point, so the
        /// polyline closes. For example, (0,0, 6000,0, 6000,4000, 0,4000) gives five points, a 6000
        /// by 4000 rectangle. An odd trailing value is dropped by the integer division.
        /// </summary>
        private static Curve Closed(params double[] xy)
        {
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new Point3d(xy[2 * i], xy[2 * i + 1], 0)).ToList();
            points.Add(points[0]);
            return new PolylineCurve(points);
        }

        /// <summary>A quarter-circle sector: a line along X from (at, at), the arc, a line back.</summary>
        private static Curve Sector(double at, double radius)
        {
            // With at = 0 and radius = 3000, the first line runs from (0,0) to (3000,0). The arc
            // is centred on (0,0) and sweeps a quarter turn, from (3000,0) to (0,3000). The last
            // line returns to (0,0), so the curve closes and runs counter-clockwise.
            var sector = new PolyCurve();
            sector.Append(new Rhino.Geometry.Line(at, at, 0, at + radius, at, 0));
            sector.Append(new Rhino.Geometry.Arc(new Plane(new Point3d(at, at, 0), Vector3d.ZAxis), radius, Math.PI / 2));
            sector.Append(new Rhino.Geometry.Line(at, at + radius, 0, at, at, 0));
            return sector;
        }

        /// <summary>
        /// Only error-level messages; remarks and warnings are read separately where a test needs
        /// them.
        /// </summary>
        private static IList<string> Errors(GH_Component component) => component.RuntimeMessages(GH_RuntimeMessageLevel.Error);

        [Fact]
        public void ServerListsThePluginItsCategoryIconAndItsComponents()
        {
            // Checks that the plug-in's name, file, id, category icon and symbol are known to the
            // server. It also checks that emitting a component by id gives the expected type, that
            // one loader proxy is hidden, and that the server recorded no loading exceptions.
            var server = Instances.ComponentServer;
            Assert.Equal("Pangolin", PluginHost.Library.Name);
            Assert.Equal("Pangolin.gha", Path.GetFileName(PluginHost.Library.Location));
            Assert.Equal(new Guid("d21658fe-af47-4fde-b59d-de694a49ea93"), PluginHost.Library.Id);
            Assert.NotNull(server.GetCategoryIcon("Pangolin"));
            Assert.Equal('P', server.GetCategorySymbolName("Pangolin"));
            Assert.IsType<CSLineFromLineComponent>(server.EmitObject(new Guid("26a1cee9-85d9-49c5-a538-6304d5accbf4")));
            Assert.Equal(GH_Exposure.hidden, server.ObjectProxies.Single(p => p.Type.Name == "ElrofenLoaderComponent_2_1").Exposure);
            Assert.Empty(server.LoadingExceptions);
        }

        [Fact]
        public void LineFromLineTakesTheEndPointsOnTheDefaultLayer()
        {
            // Input 0 is left empty, so the line falls back to the default layer; the assertion
            // below checks that it is the same instance.
            var line = PluginHost.Add<CSLineFromLineComponent>().Set(1, new Rhino.Geometry.Line(0, 0, 0, 5000, 0, 0)).Solve().Out<Line>().Single();
            Assert.Equal(5000, line.Length, 6);
            Assert.Equal(5000, line.EndNode.Value.X);
            Assert.Same(SingletonElrofenLayer.Instance.DefaultElrofenLayer, line.Layer);
        }

        [Fact]
        public void LineFromLineRefusesAZeroLengthLine()
        {
            // Both ends are at (1,1,0), so the line has zero length; the component must output
            // nothing and report an error.
            var component = PluginHost.Add<CSLineFromLineComponent>().Set(1, new Rhino.Geometry.Line(1, 1, 0, 1, 1, 0)).Solve();
            Assert.Empty(component.Out<Line>());
            Assert.Contains(Errors(component), m => m.Contains("invalid"));
        }

        [Fact]
        public void ArcFromArcKeepsPlaneRadiusAndAngles()
        {
            var plane = new Plane(new Point3d(100, 200, 0), Vector3d.ZAxis);
            // A quarter turn at radius 2000 has length 2000 × π/2 = 1000π, which is the value
            // checked below.
            var arc = PluginHost.Add<CSArcFromArcComponent>().Set(1, new Rhino.Geometry.Arc(plane, 2000, Math.PI / 2)).Solve().Out<Arc>().Single();
            Assert.Equal(2000, arc.Radius);
            Assert.Equal(Math.PI / 2, arc.EndAngleRad - arc.StartAngleRad, 9);
            Assert.Equal(100, arc.Plane.O.X);
            Assert.Equal(Math.PI * 1000, arc.Length, 6);
        }

        [Fact]
        public void FullCircleArcLoadsBackWithItsStartNode()
        {
            var plane = new Plane(new Point3d(100, 200, 0), Vector3d.ZAxis);
            // A full 2π sweep has no distinct end point, so the test saves the circle and loads it
            // back through the loader component. It then compares start nodes to six decimals.
            var circle = PluginHost.Add<CSArcFromArcComponent>().Set(1, new Rhino.Geometry.Arc(plane, 2000, 2 * Math.PI)).Solve().Out<Arc>().Single();
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");
            ElrofenIOHandler.Save(new NorroRexModel(circle), path);
            var loaded = PluginHost.Add<ElrofenLoaderComponent>().Set(0, path).Solve().Out<NorroRexModel>().Single().GetObjectList<Arc>().Single();
            File.Delete(path);
            Assert.Equal(0, (loaded.StartNode.Value - circle.StartNode.Value).Length, 6);

            // Its local system turns in its plane as asked.
            var turned = new DalraVan.CsMath.Plane(circle.Plane.O, circle.Plane.Y, -1.0 * circle.Plane.X);
            circle.SetLocalCSCoordSysOrientation(turned);
            // Compares the local X axis with the turned plane's X axis, to six decimals.
            Assert.Equal(0, (circle.LocalCoordinateSystem.Value.X - turned.X).Length, 6);
        }

        [Fact]
        public void ArcFromArcRefusesAZeroRadiusArc()
        {
            // A zero radius must be refused in the same way as a zero-length line.
            var component = PluginHost.Add<CSArcFromArcComponent>().Set(1, new Rhino.Geometry.Arc(Plane.WorldXY, 0, Math.PI)).Solve();
            Assert.Empty(component.Out<Arc>());
            Assert.Contains(Errors(component), m => m.Contains("invalid"));
        }

        [Fact]
        public void PolygonFromPolylineCutsTheHole()
        {
            // Input 1 is the outline, a 6000 by 4000 rectangle; input 2 is the hole, a 1000 by
            // 1000 square at (1000,1000). Each should give four edges.
            var component = PluginHost.Add<CSPolygonFromPolyLineComponent>()
                .Set(1, Closed(0, 0, 6000, 0, 6000, 4000, 0, 4000))
                .Set(2, Closed(1000, 1000, 2000, 1000, 2000, 2000, 1000, 2000))
                .Solve();
            Assert.Empty(Errors(component));
            var polygon = component.Out<Polygon>().Single();
            Assert.Equal(4, polygon.Edges.Count());
            Assert.Equal(4, polygon.Holes.Single().Edges.Count());

            // Quarter-circle sectors: the arc edges keep the input's counter-clockwise run, outline and hole alike.
            var sector = component.Set(1, Sector(0, 3000)).Set(2, Sector(500, 1000)).Solve().Out<Polygon>().Single();
            // The same component is reused: Set replaces both inputs' persistent data, and the
            // document is solved again.
            var arc = sector.Edges.OfType<Arc>().Single();
            // For the outline Sector(0, 3000), the arc length is 3000 × π/2 ≈ 4712.389. Its
            // midpoint lies at 45°, so 3000 × cos 45° ≈ 2121.32 on each axis. A clockwise arc
            // would give the same length, so the midpoint is what checks the direction.
            Assert.Equal((4712.389, 2121.32, 2121.32), (Math.Round(arc.Length, 3), Math.Round(arc.MidPoint.X, 2), Math.Round(arc.MidPoint.Y, 2)));
            // The hole Sector(500, 1000) has an arc of 1000 × π/2 = 500π.
            Assert.Equal(Math.PI * 500, sector.Holes.Single().Edges.OfType<Arc>().Single().Length, 6);
        }

        [Theory]
        [InlineData(false, "curve must be closed")]
        [InlineData(true, "curve must not self intersect")]
        public void PolygonFromPolylineRefusesAnOpenOrSelfIntersectingCurve(bool closed, string message)
        {
            // With closed true, the points (0,0), (4000,4000), (4000,0), (0,4000) form a bow-tie
            // whose edges cross at (2000,2000). With closed false, three points form an open L
            // shape.
            var curve = closed ? Closed(0, 0, 4000, 4000, 4000, 0, 0, 4000) : new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(4000, 0, 0), new Point3d(4000, 4000, 0) });
            var component = PluginHost.Add<CSPolygonFromPolyLineComponent>().Set(1, curve).Solve();
            Assert.Empty(component.Out<Polygon>());
            Assert.Contains(Errors(component), m => m.Contains(message));
        }

        [Fact]
        public void LayerTakesNameFlagsAndColour()
        {
            // Input 1 is left unset. With UseTypeStyle false, the colour is used, so no remark is
            // expected.
            var component = PluginHost.Add<CSLayerComponent>().Set(0, "Walls").Set(2, true).Set(3, false).Set(4, System.Drawing.Color.Red).Solve();
            var layer = component.Out<Layer>().Single();
            Assert.Equal(("Walls", true, true, false), (layer.Name, layer.Visible, layer.Locked, layer.UseTypeStyle));
            Assert.Equal(DalraVan.CsMath.Color.Red, layer.Style.Color);
            Assert.Empty(component.RuntimeMessages(GH_RuntimeMessageLevel.Remark));
        }

        [Fact]
        public void LayerWithATypeStyleRemarksThatItsColourIsNotUsed()
        {
            // No flags are set, so UseTypeStyle stays true and the given colour draws a remark.
            var component = PluginHost.Add<CSLayerComponent>().Set(0, "Walls").Set(4, System.Drawing.Color.Red).Solve();
            Assert.True(component.Out<Layer>().Single().UseTypeStyle);
            Assert.Contains(component.RuntimeMessages(GH_RuntimeMessageLevel.Remark), m => m.Contains("UseTypeStyle must be set to false"));
        }

        [Fact]
        public void GetNameGivesTheNameOfAWiredLayer()
        {
            var layer = PluginHost.Add<CSLayerComponent>().Set(0, "Walls");
            // GetName is placed in the layer's document so that the wire joins them; solving
            // GetName solves the whole document, the layer first.
            var getName = PluginHost.Add<GetNameComponent>(layer.OnPingDocument());
            layer.Wire(0, getName, 0);
            Assert.Equal("Walls", getName.Solve().Out<string>().Single());
        }

        [Fact]
        public void GetNameRefusesAnObjectWithoutName()
        {
            // A line is a valid object but has no name, so GetName must report an error and output
            // nothing.
            var line = PluginHost.Add<CSLineFromLineComponent>().Set(1, new Rhino.Geometry.Line(0, 0, 0, 1000, 0, 0));
            var getName = PluginHost.Add<GetNameComponent>(line.OnPingDocument());
            line.Wire(0, getName, 0);
            Assert.Empty(getName.Solve().Out<string>());
            Assert.Contains(Errors(getName), m => m.Contains("Line is not a named norrorex object"));
        }

        [Fact]
        public void ModelGathersObjectsTheirReferencesAndTheInputModel()
        {
            var layer = PluginHost.Add<CSLayerComponent>().Set(0, "Walls");
            var document = layer.OnPingDocument();
            var line = PluginHost.Add<CSLineFromLineComponent>(document).Set(1, new Rhino.Geometry.Line(0, 0, 0, 5000, 0, 0));
            var loader = PluginHost.Add<ElrofenLoaderComponent>(document);
            // Input 1 is the model name. The loader has no path, so it supplies the default model
            // as input 2.
            var gather = PluginHost.Add<NorroRexModelComponent>(document).Set(1, "Frame");
            layer.Wire(0, line, 0);
            line.Wire(0, gather, 0);
            loader.Wire(0, gather, 2);

            // The model has two nodes, the line's end points. Besides the default layer it has the
            // wired layer, which is why the query filters out the default layer's name. Its three
            // steels come from the loader's default model.
            var model = gather.Solve().Out<NorroRexModel>().Single();
            Assert.Equal("Frame", model.Name);
            Assert.Equal(5000, model.GetObjectList<Line>().Single().Length, 6);
            Assert.Equal(2, model.GetObjectList<Node>().Count);
            Assert.Equal("Walls", model.GetObjectList<Layer>().Single(l => l.Name != SingletonElrofenLayer.Instance.DefaultElrofenLayer.Name).Name);
            Assert.Equal(3, model.GetObjectList<Steel>().Count);
        }

        [Fact]
        public void ModelSkipsAnInvalidObject()
        {
            // Both points coincide, so this line is invalid. The model is still built under the
            // given name, but without the line.
            var invalid = new Line(new DalraVan.CsMath.Point3D(0, 0, 0), new DalraVan.CsMath.Point3D(0, 0, 0));
            var model = PluginHost.Add<NorroRexModelComponent>().Set(0, invalid).Set(1, "Empty").Solve().Out<NorroRexModel>().Single();
            Assert.Equal("Empty", model.Name);
            Assert.Empty(model.GetObjectList<Line>());

            // Of several names, the first is taken.
            Assert.Equal("A", PluginHost.Add<NorroRexModelComponent>().Set(0, invalid).Set(1, "A", "B").Solve().Out<NorroRexModel>().Single().Name);
        }

        [Fact]
        public void LoaderLoadsTheGivenFile()
        {
            // The model holds one layer named "Given". Loading it must raise no warning and give
            // that layer back.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");
            ElrofenIOHandler.Save(new NorroRexModel(new Layer("Given", true, false, false)), path);
            var loader = PluginHost.Add<ElrofenLoaderComponent>().Set(0, path).Solve();
            File.Delete(path);
            Assert.Empty(loader.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Equal("Given", loader.Out<NorroRexModel>().Single().GetObjectList<Layer>().Single().Name);
        }

        [Fact]
        public void LoaderWithNoPathLoadsTheDefaultModelBesideThePlugin()
        {
            // With no path the loader reads the default model; the names are sorted before
            // comparing, so the order in the file does not matter.
            var loader = PluginHost.Add<ElrofenLoaderComponent>().Solve();
            var model = loader.Out<NorroRexModel>().Single();
            Assert.Empty(Errors(loader));
            Assert.Equal(new[] { "S235", "S275", "S355" }, model.GetObjectList<Steel>().Select(s => s.Name).OrderBy(n => n));
            Assert.Equal(new[] { "G", "Q" }, model.GetObjectList<LoadCase>().Select(c => c.LoadGroup.Name).OrderBy(n => n));
        }

        [Fact]
        public void LoaderGivenAMissingFileWarnsAndLoadsTheDefaultModel()
        {
            // The missing path gives a warning naming the default model's path beside the plug-in
            // file, and that model, with its three steels, is still output.
            var loader = PluginHost.Add<ElrofenLoaderComponent>().Set(0, "/nowhere/missing.elrofen").Solve();
            var defaultPath = Path.Combine(Path.GetDirectoryName(PluginHost.Library.Location), "DefaultModel.elrofen");
            Assert.Contains(loader.RuntimeMessages(GH_RuntimeMessageLevel.Warning), m => m.Contains("default model at " + defaultPath));
            Assert.Equal(3, loader.Out<NorroRexModel>().Single().GetObjectList<Steel>().Count);
        }
    }
}
