/*
 * Checks the load components: each test adds components to a per-instance GH_Document, sets inputs
 * by index, solves, and checks either the single output object or that output 0 stays empty with
 * an explanatory error or warning. Load cases and steel come from the model the loader component
 * gives with no path, loaded once per test and cached, so Case returns the same objects and
 * Assert.Same can check that loads refer to them. Coordinates are in millimetres; the last test
 * saves a model with loads to a file and checks that they load back.
 */
using System;
using System.IO;
using System.Linq;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.ModelObjects.Structural;
using Grasshopper.Kernel;
using NorroRex.ModelObjects.Sections;
using Pangolin.Components;
using Pangolin.Components.Load;
using Xunit;
using static DalraVan.ModelObjects.Load.LoadGroupData;
using RG = Rhino.Geometry;

namespace Pangolin.Tests
{
    /// <summary>Load jobs: load groups, load cases of the default model, combinations, every load and the load transfer surface.</summary>
    public class LoadJobsTests
    {
        /// <summary>
        /// xUnit makes an instance per test, so each test gets a fresh document and reloads the
        /// default model.
        /// </summary>
        public LoadJobsTests() => PluginHost.Load();

        /// <summary>
        /// Shared by every component added through Add in one test.
        /// </summary>
        private readonly GH_Document doc = new();
        /// <summary>
        /// Filled on the first use of DefaultModel and reused afterwards.
        /// </summary>
        private NorroRexModel defaultModel;

        #region helpers
        private T Add<T>() where T : IGH_DocumentObject => PluginHost.Add<T>(doc);

        /// <summary>
        /// Errors first, then warnings, joined with " | ".
        /// </summary>
        private static string Messages(GH_Component c) =>
            string.Join(" | ", c.RuntimeMessages(GH_RuntimeMessageLevel.Error).Concat(c.RuntimeMessages(GH_RuntimeMessageLevel.Warning)));

        /// <summary>The single object the solved component outputs, with no error reported.</summary>
        private static T One<T>(GH_Component c)
        {
            // Errors fail the test first with their text; Single then fails unless there is
            // exactly one output object.
            Assert.True(c.RuntimeMessages(GH_RuntimeMessageLevel.Error).Count == 0, Messages(c));
            return c.Out<T>().Single();
        }

        /// <summary>The solved component outputs nothing and tells why.</summary>
        private static void Refused(GH_Component c, string message)
        {
            // Refusal means output 0 is empty and the message appears among the errors or
            // warnings.
            Assert.Empty(c.Params.Output[0].VolatileData.AllData(true));
            Assert.Contains(message, Messages(c));
        }

        /// <summary>The model the loader component gives with no path: the default model beside the plug-in.</summary>
        private NorroRexModel DefaultModel => defaultModel ??= PluginHost.Add<ElrofenLoaderComponent>().Solve().Out<NorroRexModel>().Single();

        /// <summary>
        /// Single fails if no load case, or more than one, has the name.
        /// </summary>
        private LoadCase Case(string name) => DefaultModel.GetObjectList<LoadCase>().Single(c => c.Name == name);

        private static Point3D P(double x, double y, double z = 0) => new(x, y, z);

        /// <summary>
        /// Corners in order (x0,y0), (x1,y0), (x1,y1), (x0,y1).
        /// </summary>
        private static Polygon Rectangle(double x0, double y0, double x1, double y1) => Outline(P(x0, y0), P(x1, y0), P(x1, y1), P(x0, y1));

        /// <summary>
        /// Each corner joins the next and the modulo closes the loop: 4 corners give edges 0–1,
        /// 1–2, 2–3 and 3–0.
        /// </summary>
        private static Polygon Outline(params Point3D[] corners) => new(corners.Select((p, i) => (IEdge)new Line(p, corners[(i + 1) % corners.Length])).ToArray());

        private Beam Beam(double x0, double y0, double x1, double y1)
        {
            // The default model's first steel, so these beams use a material from the same model
            // as the load cases.
            var steel = DefaultModel.GetObjectList<Steel>().First();
            var section = SectionBuilder.BuildSectionByMacro(new RolledIorH(200, 100, 6, 10, 15), steel, "I 200", eShapingMethod.ShapingMethod_HotRolled, out _);
            return new Beam(new Line(P(x0, y0), P(x1, y1)), section, new Release("Hinge", 0, 0, 0, 0, 0, 0, 0), new Release("Hinge", 0, 0, 0, 0, 0, 0, 0), "B");
        }

        /// <summary>A 4 m square steel plate in the XY plane with a corner at the origin.</summary>
        private Plate Plate() => new(Rectangle(0, 0, 4000, 4000), DefaultModel.GetObjectList<Steel>().First(), 20, 500, "P");

        /// <summary>A load transfer surface over a 6 m beam along X, made by its component.</summary>
        private LoadTransferSurface Lts(Beam beam) =>
            One<LoadTransferSurface>(Add<CSLoadTransferSurfaceComponent>().Set(1, Rectangle(0, -1000, 6000, 1000)).Set(2, true).Set(3, beam).Solve());
        #endregion

        [Fact]
        public void LoadGroupComponents_MakeTheirKindOfGroupWithTheGivenFactors()
        {
            var permanent = Add<CSLGPermanentComponent>().Set(0, "G");
            var variable = Add<CSLGVariableComponent>().Set(0, "Q").Set(1, 0.6).Set(2, 0.4).Set(3, 0.2).Set(4, true);
            var meteo = Add<CSLGMeteorologicalComponent>().Set(0, "M").Set(4, true);
            var wind = Add<CSLGWindComponent>().Set(0, "W");
            var snow = Add<CSLGSnowComponent>().Set(0, "S").Set(3, 0.1);
            var accidental = Add<CSLGAccidentalComponent>().Set(0, "A");
            var accidentalSnow = Add<CSLGAccidentalSnowComponent>().Set(0, "AS");
            var fire = Add<CSLGFireComponent>().Set(0, "F").Set(1, "LG_FIRE_Psi21Q1").Set(2, true);
            var crane = Add<CSLGCraneComponent>().Set(0, "C").Set(4, 1.4);
            // The other components are read without a Solve call of their own, so the assertions
            // rely on this call computing them as well.
            crane.Solve();

            Assert.Equal("G", Assert.IsType<Permanent>(One<LoadGroup>(permanent)).Name);
            var q = Assert.IsType<Variable>(One<LoadGroup>(variable));
            Assert.Equal(("Q", 0.6f, 0.4f, 0.2f, true), (q.Name, q.CombinationFactor, q.FrequentLoadFactor, q.QuasiPermanentFactor, q.CombinableCases));
            var m = Assert.IsType<Meteorological>(One<LoadGroup>(meteo));
            // Only the name and input 4 are set, so the three factors come from the component's
            // defaults.
            Assert.Equal((0.7f, 0.5f, 0.3f, true), (m.CombinationFactor, m.FrequentLoadFactor, m.QuasiPermanentFactor, m.CombinableCases));
            var w = Assert.IsType<Wind>(One<LoadGroup>(wind));
            Assert.Equal((0.6f, 0.2f, 0f), (w.CombinationFactor, w.FrequentLoadFactor, w.QuasiPermanentFactor));
            var s = Assert.IsType<Snow>(One<LoadGroup>(snow));
            // Input 3 overrides the quasi-permanent factor to 0.1; the other two factors are
            // defaults.
            Assert.Equal((0.5f, 0.2f, 0.1f), (s.CombinationFactor, s.FrequentLoadFactor, s.QuasiPermanentFactor));
            Assert.Equal("A", Assert.IsType<Accidental>(One<LoadGroup>(accidental)).Name);
            Assert.Equal("AS", Assert.IsType<AccidentalSnow>(One<LoadGroup>(accidentalSnow)).Name);
            var f = Assert.IsType<Fire>(One<LoadGroup>(fire));
            Assert.Equal((eFireCombinationFacQ1.LG_FIRE_Psi21Q1, true), (f.FireCombinationFacQ1, f.Fire_Expansion));
            // The crane group's constructor takes the safety factor first, the component reads it last.
            var c = Assert.IsType<Crane>(One<LoadGroup>(crane));
            Assert.Equal((1.4f, 1.0f, 0.9f, 0f), (c.SafetyFactor, c.CombinationFactor, c.FrequentLoadFactor, c.QuasiPermanentFactor));
        }

        [Fact]
        public void FireLoadGroup_WithAnUnknownQ1FactorIsRefused()
        {
            // Text that names no enumeration value produces no group.
            var fire = Add<CSLGFireComponent>().Set(0, "F").Set(1, "Psi99").Solve();

            Refused(fire, "Invalid enumeration value: Psi99");
        }

        [Fact]
        public void LoadCombination_PairsTheDefaultModelsLoadCasesWithTheFactors()
        {
            var dead = Case("Dead load");
            var live = Case("Live load");
            // Factors are paired with load cases by position: 1.35 with dead load, 1.5 with live
            // load.
            var combination = Add<CSLoadCombinationComponent>().Set(0, "ULS 1").Set(1, dead, live).Set(2, 1.35, 1.5)
                .Set(3, "ULS_STR_PersistentOrTransient").Set(6, true).Set(7, 4).Solve();

            var lc = One<DalraVan.ModelObjects.Load.LoadCombination>(combination);
            Assert.Equal(("ULS 1", LoadCombinationType.ULS_STR_PersistentOrTransient, true, true, 4), (lc.Name, lc.Type, lc.FirstOrder, lc.SecondOrder, lc.EigenValueNum));
            Assert.NotNull(lc.ResultSettings);
            // Ordered by modifier, which here also orders dead before live (1.35 < 1.5).
            var items = lc.GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.eOwnedBy).OrderBy(i => i.Modifier).ToList();
            Assert.Equal(new[] { (dead, 1.35), (live, 1.5) }, items.Select(i => (i.LoadCase, i.Modifier)));
        }

        [Fact]
        public void LoadCombination_WithFewerFactorsThanCasesIsRefused()
        {
            // Two cases with one factor are refused.
            var combination = Add<CSLoadCombinationComponent>().Set(1, Case("Dead load"), Case("Live load")).Set(2, 1.35).Solve();

            Refused(combination, "The number of load cases and factors must be equal.");
        }

        [Fact]
        public void NodeLoad_OnABeamTakesTheUserSystemAtTheActionPoint()
        {
            var beam = Beam(0, 0, 6000, 0);
            // A plane whose X axis is global Y (0,1,0) and whose Y axis is global −X.
            var plane = new RG.Plane(RG.Point3d.Origin, new RG.Vector3d(0, 1, 0), new RG.Vector3d(-1, 0, 0));
            var component = Add<CSNodeLoadComponent>().Set(0, "N1").Set(1, Case("Dead load")).Set(2, beam).Set(3, new Node(3000, 0, 0))
                .Set(5, plane).Set(8, -10.0).Set(10, 2.0).Set(12, 1.5).Solve();

            var load = One<NodeLoad>(component);
            Assert.Same(Case("Dead load"), load.LoadCase);
            Assert.Same(beam, load.StructuralObject);
            Assert.Same(beam.Edge, load.Edge);
            Assert.Equal((3000.0, 0.0, -10.0, 2.0, 1.5, eDirectionType.UserCoordSys), (load.Point.X, load.X, load.Z, load.My, load.Multiplier, load.DirectionType));
            var cs = load.LocalCoordinateSystem.Value;
            // The system's origin is moved to the action point (X = 3000), while the plane's axes
            // are kept: X = (0,1,…) and Y.X = −1.
            Assert.Equal((3000.0, 0.0, 1.0, -1.0), (cs.O.X, cs.X.X, cs.X.Y, cs.Y.X));
        }

        [Fact]
        public void NodeLoad_AwayFromItsBeamIsRefused()
        {
            // The point at y = 500 lies off the beam's line at y = 0.
            var component = Add<CSNodeLoadComponent>().Set(1, Case("Dead load")).Set(2, Beam(0, 0, 6000, 0)).Set(3, new Node(3000, 500, 0)).Set(8, -10.0).Solve();

            Refused(component, "Provided action point must be on the structural object's reference geometry!");
        }

        [Fact]
        public void NodeLoadFromVector_OnAPlateSplitsTheVectorsAlongTheSystemsAxes()
        {
            var plate = Plate();
            // Same plane as above; its Z axis is X×Y = (0,1,0)×(−1,0,0) = (0,0,1).
            var plane = new RG.Plane(RG.Point3d.Origin, new RG.Vector3d(0, 1, 0), new RG.Vector3d(-1, 0, 0));
            var component = Add<CSNodeLoadFromVectorComponent>().Set(1, Case("Live load")).Set(2, plate).Set(3, new Node(1000, 1000, 0))
                .Set(5, plane).Set(6, new RG.Vector3d(5, 0, -10)).Set(7, new RG.Vector3d(0, 3, 0)).Solve();

            var load = One<NodeLoad>(component);
            Assert.Same(plate, load.StructuralObject);
            Assert.Same(Case("Live load"), load.LoadCase);
            Assert.Null(load.Edge);
            // Each vector is resolved onto the plane's axes. Force (5,0,−10) gives X = 0, Y = −5
            // and Z = −10. Moment (0,3,0) gives Mx = 3 and My = Mz = 0. A plate load has no edge.
            Assert.Equal((0.0, -5.0, -10.0, 3.0, 0.0, 0.0), (load.X, load.Y, load.Z, load.Mx, load.My, load.Mz));
        }

        [Fact]
        public void NodeLoadFromVector_WithZeroVectorsIsRefused()
        {
            // Neither the force nor the moment vector is given.
            var component = Add<CSNodeLoadFromVectorComponent>().Set(1, Case("Live load")).Set(2, Plate()).Set(3, new Node(1000, 1000, 0)).Solve();

            Refused(component, "No load provided!");
        }

        [Fact]
        public void LineLoad_OnABeamUsesItsEdgeAndOnAPlateTheEdgesPartOnThePlate()
        {
            var beam = Beam(0, 0, 6000, 0);
            // An edge given with a beam is ignored, with a warning.
            var onBeam = Add<CSLineLoadComponent>().Set(0, "L1").Set(1, Case("Dead load")).Set(2, beam).Set(3, new Line(P(0, 1000), P(6000, 1000))).Set(8, -2.0).Set(11, -3.0)
                .Set(16, "EndA").Set(17, 1000.0).Set(18, "EndB").Set(19, 500.0);
            var plate = Plate();
            // The edge runs from y = −1000 to y = 2000 across the plate's bottom side at y = 0;
            // input 6 gives the same value, 4, at both ends.
            var onPlate = Add<CSLineLoadComponent>().Set(1, Case("Live load")).Set(2, plate).Set(3, new Line(P(1000, -1000), P(1000, 2000))).Set(6, 4.0);
            onPlate.Solve();

            var l1 = One<LineLoad>(onBeam);
            Assert.Same(beam.Edge, l1.Edge);
            Assert.Contains("Provided edge is only taken into account in case of structural plates", Messages(onBeam));
            Assert.Same(Case("Dead load"), l1.LoadCase);
            // Positions are measured from the chosen ends: 1000 from end A and 500 from end B.
            Assert.Equal((0.0, -2.0, -3.0, eEnd.EndA, 1000.0, eEnd.EndB, 500.0), (l1.X1, l1.Z1, l1.Z2, l1.End1, l1.Pos1, l1.End2, l1.Pos2));
            var l2 = One<LineLoad>(onPlate);
            Assert.Same(plate, l2.StructuralObject);
            Assert.Equal((4.0, 4.0), (l2.X1, l2.X2));
            Assert.Contains("not completely on the plate surface", Messages(onPlate));
            // The start is cut back to the plate edge at (1000, 0); its Y is rounded because the
            // intersection is computed.
            Assert.Equal((1000.0, 0.0, 1000.0, 2000.0), (l2.Edge.StartNode.X, Math.Round(l2.Edge.StartNode.Y, 3), l2.Edge.EndNode.X, l2.Edge.EndNode.Y));
        }

        [Fact]
        public void LineLoad_OnAPlateEdgeOffThePlateIsRefused()
        {
            // The edge at x = 5000 lies beyond the plate's 0–4000 span.
            var component = Add<CSLineLoadComponent>().Set(1, Case("Live load")).Set(2, Plate()).Set(3, new Line(P(5000, 0), P(5000, 1000))).Set(8, -1.0).Solve();

            Refused(component, "the provided edge does not overlap the supported Plate");
        }

        [Fact]
        public void SurfaceLoad_OnPartOfAPlateAndOnALoadTransferSurface()
        {
            var plate = Plate();
            var part = Rectangle(1000, 1000, 2000, 2000);
            // The part 1000–2000 lies inside the plate; direction is left at its default, global.
            var onPlate = Add<CSSurfaceLoadComponent>().Set(0, "S1").Set(1, Case("Dead load")).Set(2, plate).Set(3, part).Set(8, -5.0);
            var lts = Lts(Beam(0, 0, 6000, 0));
            // No polygon is given, so the load takes the surface's own polygon; input 4 gives the
            // local direction, 6 the X value and 9 the multiplier.
            var onLts = Add<CSSurfaceLoadComponent>().Set(1, Case("Live load")).Set(2, lts).Set(4, "Local").Set(6, 1.0).Set(9, 2.0);
            onLts.Solve();

            var s1 = Assert.IsType<UniformSurfaceLoad>(One<SurfaceLoad>(onPlate));
            Assert.Equal((-5.0, eDirectionType.Global, "Dead load"), (s1.Z, s1.DirectionType, s1.LoadCase.Name));
            Assert.Same(plate, s1.LoadBearingObject);
            // The same polygon object is kept, not a copy.
            Assert.Same(part, s1.Polygon);
            // An outline that touches the plate's edge is still on the plate.
            One<SurfaceLoad>(Add<CSSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, plate).Set(3, Rectangle(0, 0, 2000, 2000)).Set(8, -5.0).Solve());
            var s2 = Assert.IsType<UniformSurfaceLoad>(One<SurfaceLoad>(onLts));
            Assert.Same(lts, s2.LoadBearingObject);
            Assert.Same(lts.Polygon, s2.Polygon);
            Assert.Equal((1.0, 2.0, eDirectionType.Local), (s2.X, s2.Multiplier, s2.DirectionType));
        }

        [Fact]
        public void SurfaceLoad_WithAPolygonReachingOutOfThePlateIsRefused()
        {
            // The rectangle reaches 5000 on both axes, past the plate's 4000.
            var component = Add<CSSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, Plate()).Set(3, Rectangle(3000, 3000, 5000, 5000)).Set(8, -5.0).Solve();

            Refused(component, "specified polygon is not completely inside the original loadbearing surface");

            // An L-shaped plate and an outline whose corners all lie on it, but whose edge cuts across the re-entrant corner.
            var lShape = new Plate(Outline(P(0, 0), P(4000, 0), P(4000, 2000), P(2000, 2000), P(2000, 4000), P(0, 4000)), DefaultModel.GetObjectList<Steel>().First(), 20, 500, "L");
            // Every corner lies on the L, but the edge from (3500,1500) to (1500,3500) has its
            // midpoint at (2500,2500), inside the missing quadrant.
            var acrossTheCorner = Outline(P(1000, 1000), P(3500, 1000), P(3500, 1500), P(1500, 3500), P(1000, 3500));
            Refused(Add<CSSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, lShape).Set(3, acrossTheCorner).Set(8, -5.0).Solve(),
                "specified polygon is not completely inside the original loadbearing surface");
        }

        [Fact]
        public void LinearSurfaceLoad_AlongXOnAPlateAndByThreePointsOnALoadTransferSurface()
        {
            var plate = Plate();
            var onPlate = Add<CSLinearSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, plate)
                .Set(7, new RG.Point3d(0, 0, 500)).Set(8, -1.0).Set(9, new RG.Point3d(4000, 0, 0)).Set(10, -3.0);
            var lts = Lts(Beam(0, 0, 6000, 0));
            // Three points make the distribution a plane by three points; input 6 sets the load
            // direction to X.
            var onLts = Add<CSLinearSurfaceLoadComponent>().Set(1, Case("Live load")).Set(2, lts).Set(6, "X")
                .Set(7, new RG.Point3d(0, -1000, 0)).Set(8, 1.0).Set(9, new RG.Point3d(6000, -1000, 0)).Set(10, 2.0).Set(11, new RG.Point3d(0, 1000, 0)).Set(12, 3.0);
            onLts.Solve();

            var s1 = Assert.IsType<LinearSurfaceLoad>(One<SurfaceLoad>(onPlate));
            Assert.Same(plate, s1.LoadBearingObject);
            Assert.Equal((eLinearityDirection.Local_X, eAxis.Z, -1f, -3f), (s1.Distribution, s1.LoadDirection, s1.Load1, s1.Load2));
            // The points are projected onto the plate's plane.
            Assert.Equal((0.0, 4000.0), (s1.Point1.Value.Z, s1.Point2.Value.X));
            Assert.Null(s1.Point3);
            var s2 = Assert.IsType<LinearSurfaceLoad>(One<SurfaceLoad>(onLts));
            Assert.Same(lts, s2.LoadBearingObject);
            Assert.Equal((eLinearityDirection.CustomPlaneBy3Pts, eAxis.X, 3f, 1000.0), (s2.Distribution, s2.LoadDirection, s2.Load3, s2.Point3.Value.Y));
        }

        [Fact]
        public void LinearSurfaceLoad_WithThreeCollinearPointsIsRefused()
        {
            // (0,0), (1000,1000) and (2000,2000) all lie on y = x.
            var component = Add<CSLinearSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, Plate())
                .Set(7, new RG.Point3d(0, 0, 0)).Set(8, -1.0).Set(9, new RG.Point3d(1000, 1000, 0)).Set(11, new RG.Point3d(2000, 2000, 0)).Solve();

            Refused(component, "the 3 points must not be equal, or collinear");
        }

        [Fact]
        public void LoadTransferSurface_DistributesToTheSelectedBeams()
        {
            var beam = Beam(0, 0, 6000, 0);
            var polygon = Rectangle(0, -1000, 6000, 1000);
            // Input 4 gives the Z eccentricity of 50; the single given beam is the selection the
            // surface distributes to.
            var component = Add<CSLoadTransferSurfaceComponent>().Set(0, "Roof").Set(1, polygon).Set(2, true).Set(3, beam).Set(4, 50.0).Set(5, true).Solve();

            var lts = One<LoadTransferSurface>(component);
            Assert.Equal(("Roof", 50.0, eDistMethod.DisMethodUniform), (lts.Name, lts.LoadEccZ, lts.DistributionMethod));
            Assert.Equal("BySelection", lts.BeamDefType.ToString());
            Assert.Same(polygon, lts.Polygon);
            Assert.Equal(new[] { beam }, lts.Beams);

            component.SendActualCSObjects(new());   // saved: the component owns the surface and reuses it
            // Solved again after that, the component updates the same surface object with the new
            // eccentricity instead of making a new one.
            Assert.Same(lts, One<LoadTransferSurface>(component.Set(4, 333.0).Solve()));
            Assert.Equal(333.0, lts.LoadEccZ);
        }

        [Fact]
        public void LoadTransferSurface_WithASelectedBeamOffTheSurfaceIsRefused()
        {
            // The beam at y = 5000 lies outside the surface's y range of −1000 to 1000.
            var component = Add<CSLoadTransferSurfaceComponent>().Set(1, Rectangle(0, -1000, 6000, 1000)).Set(2, true).Set(3, Beam(0, 5000, 6000, 5000)).Solve();

            Refused(component, "provided beam does not overlap the surface");
        }

        [Fact]
        public void ThermalElongationPretensionAndPrescribedDisplacement_CarryTheirValuesAndCase()
        {
            var beam = Beam(0, 0, 6000, 0);
            var plate = Plate();
            var beamThermal = Add<BeamThermalComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, 30.0).Set(4, 10.0).Set(6, "LeftRight");
            var plateThermal = Add<PlateThermalComponent>().Set(1, Case("Live load")).Set(2, plate).Set(3, 40.0);
            var elongation = Add<ElongationComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, 5.0);
            var pretension = Add<PretensionComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, 100.0);
            var displacement = Add<PrescribedDisplacementComponent>().Set(1, Case("Live load")).Set(2, beam).Set(3, new Node(6000, 0, 0)).Set(7, -5.0).Set(9, 0.1);
            displacement.Solve();

            var bt = One<BeamThermal>(beamThermal);
            // T1 and T2 are the given 30 and 10; Tref is left at its default of 20.
            Assert.Equal((30f, 10f, 20f, ThermalDirection.LeftRight), (bt.T1, bt.T2, bt.Tref, bt.Direction));
            Assert.Same(beam, bt.Beam);
            Assert.Same(Case("Dead load"), bt.LoadCase);
            var pt = One<PlateThermal>(plateThermal);
            // Only T1 is given for the plate; T2 and Tref both come out as 20.
            Assert.Equal((40f, 20f, 20f), (pt.T1, pt.T2, pt.Tref));
            Assert.Same(plate, pt.Plate);
            Assert.Same(Case("Live load"), pt.LoadCase);
            var e = One<Elongation>(elongation);
            Assert.Equal(5f, e.DeltaLength);
            Assert.Same(beam, e.Beam);
            var p = One<Pretension>(pretension);
            Assert.Equal(100f, p.Force);
            Assert.Same(beam, p.Beam);
            var d = One<PrescribedDisplacement>(displacement);
            // The displacement's coordinate system has its origin at the given node, x = 6000.
            Assert.Equal((-5f, 0.1f, 6000.0), (d.Z, d.YY, d.LocalCoordinateSystem.Value.O.X));
            Assert.Same(beam, d.StructuralMember);
            Assert.Same(Case("Live load"), d.LoadCase);
        }

        [Fact]
        public void ThermalElongationPretensionAndPrescribedDisplacement_WithNothingToApplyAreRefused()
        {
            var beam = Beam(0, 0, 6000, 0);
            var components = new GH_Component[]
            {
                Add<BeamThermalComponent>().Set(1, Case("Dead load")).Set(2, beam),
                Add<PlateThermalComponent>().Set(1, Case("Dead load")).Set(2, Plate()),
                Add<ElongationComponent>().Set(1, Case("Dead load")).Set(2, beam),
                Add<PretensionComponent>().Set(1, Case("Dead load")).Set(2, beam),
                Add<PrescribedDisplacementComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, new Node(0, 0, 0)),
            };
            // No load values are set on any of the five, and only the first is solved explicitly,
            // as in the other multi-component tests.
            components[0].Solve();

            Assert.All(components, c => Refused(c, "No load provided!"));
        }

        [Fact]
        public void ModelWithTheLoads_SavesToAnElrofenFileAndLoadsBackWithTheSameLoads()
        {
            var beam = Beam(0, 0, 6000, 0);
            var plate = Plate();
            var loads = new GH_Component[]
            {
                Add<CSNodeLoadComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, new Node(3000, 0, 0)).Set(8, -10.0),
                Add<CSLineLoadComponent>().Set(1, Case("Live load")).Set(2, beam).Set(8, -2.0).Set(11, -3.0),
                Add<CSSurfaceLoadComponent>().Set(1, Case("Dead load")).Set(2, plate).Set(8, -5.0),
                Add<BeamThermalComponent>().Set(1, Case("Dead load")).Set(2, beam).Set(3, 30.0),
                Add<PlateThermalComponent>().Set(1, Case("Live load")).Set(2, plate).Set(5, 10.0),
                Add<ElongationComponent>().Set(1, Case("Live load")).Set(2, beam).Set(3, 5.0),
                Add<PretensionComponent>().Set(1, Case("Live load")).Set(2, beam).Set(3, 100.0),
                Add<CSLoadCombinationComponent>().Set(0, "ULS 1").Set(1, Case("Dead load"), Case("Live load")).Set(2, 1.35, 1.5),
            };
            var modelComponent = Add<Pangolin.Components.General.NorroRexModelComponent>().Set(1, "Loads");
            // Every load and the combination are wired into the model component's first input.
            foreach (var load in loads) load.Wire(0, modelComponent, 0);
            var model = One<NorroRexModel>(modelComponent.Solve());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");

            // The file is deleted right after loading, before the asserts, so it does not outlive
            // a failing assert.
            ElrofenIOHandler.Save(model, path);
            var loaded = ElrofenIOHandler.LoadImportFile(path, out var errors, out _, out _);
            File.Delete(path);

            Assert.Empty(errors.Errors);
            var b = loaded.GetObjectList<Beam>().Single();
            var nodeLoad = loaded.GetObjectList<NodeLoad>().Single();
            Assert.Equal((-10.0, 3000.0, "Dead load"), (nodeLoad.Z, nodeLoad.Point.X, nodeLoad.LoadCase.Name));
            // The loaded node load refers to the loaded beam and its edge, so references are
            // rebuilt on load rather than left pointing at the saved objects.
            Assert.Same(b, nodeLoad.StructuralObject);
            Assert.Same(b.Edge, nodeLoad.Edge);
            var lineLoad = loaded.GetObjectList<LineLoad>().Single();
            Assert.Equal((-2.0, -3.0, "Live load"), (lineLoad.Z1, lineLoad.Z2, lineLoad.LoadCase.Name));
            Assert.Same(b, lineLoad.StructuralObject);
            var surfaceLoad = loaded.GetObjectList<UniformSurfaceLoad>().Single();
            Assert.Equal(-5.0, surfaceLoad.Z);
            Assert.Same(loaded.GetObjectList<Plate>().Single(), surfaceLoad.LoadBearingObject);
            Assert.Equal((30f, 20f), (loaded.GetObjectList<BeamThermal>().Single().T1, loaded.GetObjectList<BeamThermal>().Single().Tref));
            // Input 5 of the plate thermal load gave Tref = 10.
            Assert.Equal(10f, loaded.GetObjectList<PlateThermal>().Single().Tref);
            Assert.Equal(5f, loaded.GetObjectList<Elongation>().Single().DeltaLength);
            Assert.Same(b, loaded.GetObjectList<Pretension>().Single().Beam);
            Assert.Equal(100f, loaded.GetObjectList<Pretension>().Single().Force);
            // Exactly the two load cases the loads use come back.
            Assert.Equal(new[] { "Dead load", "Live load" }, loaded.GetObjectList<LoadCase>().Select(c => c.Name).OrderBy(n => n));
            var items = loaded.GetObjectList<DalraVan.ModelObjects.Load.LoadCombination>().Single(c => c.Name == "ULS 1").LoadCombItems.OrderBy(i => i.Modifier);
            // Ordered by modifier so the pairs compare as dead load 1.35, live load 1.5.
            Assert.Equal(new[] { ("Dead load", 1.35), ("Live load", 1.5) }, items.Select(i => (i.LoadCase.Name, i.Modifier)));
        }
    }
}
