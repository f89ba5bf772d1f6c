/*
 * Drives the plug-in's Grasshopper components without a canvas window. Each test adds components
 * to its own GH_Document, fills inputs by index or by input name, wires one component's output
 * into another's input, solves, and then inspects the single object produced or the runtime
 * messages. The helpers build the common upstream chains: lines, closed polygons, concrete, a
 * steel section whose macro is chosen through its pop-up menu, releases, supports, a 6 m beam and
 * a 4 m x 3 m plate. Tests that build a section must pick the macro from the menu before setting
 * dimension inputs, because picking rebuilds the component's inputs. Refusals are checked as an
 * empty output together with an expected error text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using NorroRex.ModelObjects.Sections;
using Pangolin.Components;
using Pangolin.Components.Deconstruct;
using Pangolin.Components.General;
using Pangolin.Components.Structural;
using Pangolin.Components.Structure;
using Xunit;
using RG = Rhino.Geometry;

namespace Pangolin.Tests
{
    /// <summary>Structure jobs: material, sections and stiffeners, members, supports, links, haunches and tapering.</summary>
    public class StructureJobsTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so the plug-in host is loaded
        /// before every test and each test gets its own document.
        /// </summary>
        public StructureJobsTests() => PluginHost.Load();

        /// <summary>
        /// Every component a test adds goes into this document.
        /// </summary>
        private readonly GH_Document doc = new();

        #region helpers
        private T Add<T>() where T : IGH_DocumentObject => PluginHost.Add<T>(doc);

        /// <summary>
        /// Matches on either Name or NickName. It returns -1 when no input matches, which the macro
        /// menu test uses to prove an input is gone.
        /// </summary>
        private static int In(GH_Component c, string name) => c.Params.Input.FindIndex(p => p.Name == name || p.NickName == name);

        /// <summary>
        /// Joins all error messages with " | " so a failing assertion shows them. When there are no
        /// errors the result is an empty string.
        /// </summary>
        private static string Errors(GH_Component c) => string.Join(" | ", c.RuntimeMessages(GH_RuntimeMessageLevel.Error));

        /// <summary>
        /// Any runtime error fails the test with its text. Warnings are allowed only when the
        /// component still produced output, which the plate's small-element warning relies on.
        /// Single then demands exactly one output item.
        /// </summary>
        private static T One<T>(GH_Component c)
        {
            Assert.True(c.RuntimeMessages(GH_RuntimeMessageLevel.Error).Count == 0, Errors(c));
            Assert.True(c.RuntimeMessages(GH_RuntimeMessageLevel.Warning).Count == 0 || c.Out<T>().Count > 0, string.Join(" | ", c.RuntimeMessages(GH_RuntimeMessageLevel.Warning)));
            return c.Out<T>().Single();
        }

        /// <summary>Left-clicks the button at the bottom of the component.</summary>
        private static void ClickButton(GH_Component c)
        {
            var attributes = c.Attributes;
            // The layout is run first so that Bounds reflects the current size, including the
            // button drawn below the body.
            attributes.PerformLayout();
            var b = attributes.Bounds;
            // The click lands horizontally centred, a fixed 11 units above the bottom edge of the
            // bounds, on a new canvas. The position in the last argument is left empty.
            attributes.RespondToMouseDown(new GH_Canvas(), new GH_CanvasMouseEvent(MouseButtons.Left, new PointF(b.X + b.Width / 2, b.Bottom - 11), Point.Empty));
        }

        /// <summary>Left-clicks the component's "Select Macro" button and picks the menu item it shows.</summary>
        private static void PickMacro(GH_Component c, string item)
        {
            ClickButton(c);
            // The menu is shown as a pop-up strip; the runtime's tool strip manager lists the strips it has shown.
            var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The last visible context menu in that list is taken as the one the click just
            // opened. Last throws if none is visible.
            var menu = strips.Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
            // Menu entries read "Section Type: " plus the macro name. Single fails if the entry is
            // missing or appears twice.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Section Type: " + item).PerformClick();
            // Closing the menu stops it counting as visible when a later pick looks up the newest
            // menu.
            menu.Close();
        }

        private GH_Component Line(double x0, double y0, double z0, double x1, double y1, double z1) =>
            Add<CSLineFromLineComponent>().Set(1, new RG.Line(x0, y0, z0, x1, y1, z1));

        /// <summary>
        /// The first corner is appended again so the polyline is closed. For example, four plate
        /// corners give a five-point curve.
        /// </summary>
        private GH_Component Polygon(params (double x, double y)[] corners) =>
            Add<CSPolygonFromPolyLineComponent>().Set(1, new RG.PolylineCurve(corners.Append(corners[0]).Select(p => new RG.Point3d(p.x, p.y, 0))));

        private GH_Component DefaultModel() => Add<ElrofenLoaderComponent>();

        private GH_Component Concrete() => Add<ConcreteComponent>().Set(0, "C30/37").Set(6, 30.0);

        /// <summary>A section from the "Select Macro" menu, its material the first steel of the default model.</summary>
        private GH_Component SteelSection(string macro, params (string input, object value)[] values)
        {
            // The loader component is solved with no inputs and yields the default model. Its
            // first steel becomes the section's material.
            var steel = DefaultModel().Solve().Out<NorroRexModel>().Single().GetObjectList<Steel>().First();
            // Input 0 gets the macro name, so the section is also named after the macro. The beam
            // test relies on this when it expects the section name "HotRolled-IorH".
            GH_Component section = Add<MacroSectionComponent>().Set(0, macro).Set(1, steel);
            PickMacro(section, macro);
            // The extra values are set only after the pick, and by input name, because picking a
            // macro replaces the dimension inputs and shifts their indices.
            foreach (var (input, value) in values) section.Set(In(section, input), value);
            return section;
        }

        private GH_Component Release(params double[] xToW)
        {
            GH_Component release = Add<ReleaseComponent>();
            // The values go into inputs 1, 2, 3 and so on in order, and inputs that are not given
            // keep their defaults. For example, Release(-1, 0, 2.5) gives X infinite, Y 0, Z 2.5
            // and an unset W that is infinite.
            for (int i = 0; i < xToW.Length; i++) release.Set(1 + i, xToW[i]);
            return release;
        }

        /// <summary>
        /// The support type is passed by its enum name to input 1, and the compression-only flag
        /// goes to input 9.
        /// </summary>
        private GH_Component Support(eSupportType type, bool compressionOnly = false) =>
            Add<SupportComponent>().Set(1, type.ToString()).Set(9, compressionOnly);

        /// <summary>A 6 m beam along X on a hot-rolled I section.</summary>
        private GH_Component Beam(GH_Component section = null)
        {
            // The name "B1" goes to input 5, the line to input 1 and the section to input 2. The
            // later tests add releases, haunches and tapering through the inputs that follow.
            GH_Component beam = Add<BeamComponent>().Set(5, "B1");
            Line(0, 0, 0, 6000, 0, 0).Wire(0, beam, 1);
            (section ?? SteelSection("HotRolled-IorH")).Wire(0, beam, 2);
            return beam;
        }

        /// <summary>A 4 m x 3 m plate in the XY plane.</summary>
        private GH_Component Plate()
        {
            // The thickness of 250 goes to input 2 and the name to input 5. The polygon is wired
            // to input 1 and the concrete to input 3.
            GH_Component plate = Add<PlateComponent>().Set(2, 250.0).Set(5, "P1");
            Polygon((0, 0), (4000, 0), (4000, 3000), (0, 3000)).Wire(0, plate, 1);
            Concrete().Wire(0, plate, 3);
            return plate;
        }
        #endregion

        #region material and sections
        [Fact]
        public void Concrete_AllInputsReachTheMaterial()
        {
            // Only GammacE (input 3), the material model (input 9) and the exponent (input 16) are
            // set beyond the helper's values. The remaining asserted values come from inputs left
            // at their defaults, such as the density of 2500 and the elasticity of 27085.
            var concrete = Concrete().Set(3, 1.5).Set(9, ConcreteMaterialModelType.DiagramBilinear.ToString()).Set(16, 1.8).Solve();

            var c = One<Concrete>(concrete);
            Assert.Equal(("C30/37", 2500.0, 27085.0, 1.5, 0.2, 1e-5), (c.Name, c.Density, c.Elasticity, c.GammacE, c.Poisson, c.Thermal));
            Assert.Equal((30.0, 1.1, 2.1, ConcreteMaterialModelType.DiagramBilinear, 1.8), (c.Fck, c.Fctk, c.FinalCreep, c.ModelType, c.Exponent));
            Assert.Equal((0.0007, 0.0035, 0.0007, 0.0035, 0.0007, 0.0035), (c.EpsC1, c.EpsCu1, c.EpsC2, c.EpsCu2, c.EpsC3, c.EpsCu3));
            // The material records the guid of the component that produced it as its owner.
            Assert.Equal(concrete.InstanceGuid, c.OwnerGuid);
        }

        [Fact]
        public void Concrete_ANonPositiveValueIsRefused()
        {
            // A zero in input 4 yields no material, and the error must mention "greater than 0".
            var concrete = Concrete().Set(4, 0.0).Solve();

            Assert.Empty(concrete.Out<Concrete>());
            Assert.Contains("greater than 0", Errors(concrete));
        }

        [Fact]
        public void MacroSection_MenuSwitchesTheMacroAndRebuildsItsInputs()
        {
            // The default model's steels come out of the model deconstruction (its "Update output" button adds the outputs).
            var model = Add<DeconstructNorrorexModel>();
            DefaultModel().Wire(0, model, 0);
            // The click adds the deconstruction outputs, and a second solve fills them. The steel
            // output is then found as the first output whose first item is a Steel.
            ClickButton(model.Solve());
            int steels = model.Solve().Params.Output.FindIndex(p => p.VolatileData.AllData(true).FirstOrDefault()?.ScriptVariable() is Steel);
            var section = Add<MacroSectionComponent>().Set(0, "I 300");
            model.Wire(steels, section, 1);
            PickMacro(section, "HotRolled-IorH");
            Assert.Equal("HotRolled-IorH", section.Message);
            Assert.Equal(2 + 5, section.Params.Input.Count);
            section.Set(In(section, "Height [mm]"), 300.0).Solve();

            Assert.Empty(section.RuntimeMessages(GH_RuntimeMessageLevel.Error));
            var sections = section.Out<Section>();
            // The sections' materials must equal the steel output item for item, so the component
            // yields one section per incoming steel.
            Assert.Equal(model.Out<ISteel>(steels), sections.Select(s => s.Material));
            Assert.NotEmpty(sections);
            // The macro is found as an owned-by back-reference holder of the section. Its height
            // is stored as a float, hence 300f.
            var macro = Assert.IsType<RolledIorH>(sections[0].GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single());
            Assert.Equal(("I 300", 300f), (sections[0].Name, macro.Height));

            PickMacro(section, "Cold-C");
            Assert.Equal("Cold-C", section.Message);
            // 5 dimensions and 5 stiffener slots replace the I section's 5 dimensions.
            Assert.Equal(2 + 5 + 5, section.Params.Input.Count);
            Assert.Equal(-1, In(section, "FlangeThickness [mm]"));
            Assert.IsType<ColdCWithCFS>(section.Solve().Out<Section>()[0].GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single());
        }

        [Fact]
        public void MacroSection_ImpossibleDimensionsAreRefused()
        {
            // Only the height is changed, from the macro's default to 15 mm.
            var section = SteelSection("HotRolled-IorH", ("Height [mm]", 15.0)).Solve();

            Assert.Empty(section.Out<Section>());
            // The I section is lower than its two 10 mm flanges: the section engine finds no valid outline.
            Assert.Equal("General geometric error, usually self intersection.", Errors(section));
        }

        [Fact]
        public void Stiffeners_FeedAColdFormedMacroSection()
        {
            var section = SteelSection("Cold-C", ("Height [mm]", 200.0));
            // A two-folding edge lip with lengths 18 and 8 is set in inputs 1 and 4. These come
            // back as the length array { 18, 8 }.
            var lip = Add<EdgeStiffenerComponent>().Set(0, EdgeStiffnerType.Stiffener_Edge_TwoFoldings.ToString()).Set(1, 18.0).Set(4, 8.0);
            // A triangular web stiffener that is doubled (input 9 true), with the left plate side
            // for the first stiffener and the right side for its double.
            var vee = Add<IntermediateStiffenerComponent>().Set(0, IntermediateStiffnerType.Stiffener_Inter_Triangle.ToString())
                .Set(6, PlateSide.Left.ToString()).Set(9, true).Set(10, 0.3).Set(11, PlateSide.Right.ToString());
            lip.Wire(0, section, In(section, "CFSEdgeTop"));
            vee.Wire(0, section, In(section, "CFSWeb"));

            var macro = (ColdCWithCFS)One<Section>(section.Solve()).GetBackRefHoldersWhere<SectionMacro>(eReferenceType.eOwnedBy).Single();
            Assert.Equal(EdgeStiffnerType.Stiffener_Edge_TwoFoldings, macro.CFSEdgeTop.Type);
            Assert.Equal(new[] { 18f, 8f }, macro.CFSEdgeTop.Length);
            // The distance is checked as 0.5 measured relative to the web, which is independent of
            // the 0.3 set in input 10.
            Assert.Equal((IntermediateStiffnerType.Stiffener_Inter_Triangle, PlateSide.Left, eEnd.Relative, 0.5f), (macro.CFSWeb.Type, macro.CFSWeb.PlateSide, macro.CFSWeb.DistanceFrom, macro.CFSWeb.Distance));
            Assert.True(macro.CFSWeb.IsDouble);
            Assert.Equal(PlateSide.Right, macro.CFSWeb.GetDoubledStiffener().PlateSide);
            // Nothing is wired to the bottom edge input, so that stiffener stays null.
            Assert.Null(macro.CFSEdgeBottom);
        }

        [Fact]
        public void EdgeStiffener_TwoFoldingsOnAColdOmegaAreRefused()
        {
            var section = SteelSection("Cold-Omega");
            // A two-folding lip is wired to the bottom edge of a Cold-Omega, which the section
            // component must refuse.
            Add<EdgeStiffenerComponent>().Set(0, EdgeStiffnerType.Stiffener_Edge_TwoFoldings.ToString()).Wire(0, section, In(section, "CFSEdgeBottom"));

            Assert.Empty(section.Solve().Out<Section>());
            Assert.Contains("only have one folded edge stiffener", Errors(section));
        }

        [Fact]
        public void MacroSection_ColdOmegaGetsEachLegOnceTurnedOutwards()
        {
            var s = One<Section>(SteelSection("Cold-Omega").Solve());

            // The component gives the 20 mm legs as foot stiffeners (+90 and -90 degrees): left leg, webs and top part, right leg.
            Assert.Equal(new[] { (-43.75, -18.75, -23.75, -18.75), (-23.75, -18.75, -23.75, 18.75), (-23.75, 18.75, 23.75, 18.75), (23.75, 18.75, 23.75, -18.75), (23.75, -18.75, 43.75, -18.75) },
                s.GetBackRefHoldersWhere<SecDraft_Section>().Single().PlateSegments.Select(p => (Math.Round(p.Edge.StartNode.Value.X, 9), Math.Round(p.Edge.StartNode.Value.Y, 9), Math.Round(p.Edge.EndNode.Value.X, 9), Math.Round(p.Edge.EndNode.Value.Y, 9))));
        }

        [Fact]
        public void IntermediateStiffener_AnUnknownPlateSideIsRefused()
        {
            // "Outside" is not a PlateSide name, so the parse error names the enum and its short
            // name.
            var vee = Add<IntermediateStiffenerComponent>().Set(6, "Outside").Solve();

            Assert.Empty(vee.Out<SecDraft_IntermediateStiffener>());
            Assert.Contains("Invalid enumeration value: Outside for PlateSide, PS", Errors(vee));
        }

        [Fact]
        public void RCMacro_MenuPicksTheMacroAndBuildsAConcreteSection()
        {
            var section = Add<RCMacroComponent>().Set(0, "RC 600x300");
            Concrete().Wire(0, section, 1);
            // The elasticity choice is passed by its enum name to input 2, and the macro is picked
            // afterwards.
            section.Set(2, AppliedElasticity.ElasticMod_Ecd.ToString());
            PickMacro(section, "RCRectangular");
            section.Set(In(section, "Height [mm]"), 600.0).Set(In(section, "Width [mm]"), 300.0);

            var s = One<Section>(section.Solve());
            Assert.Equal(("RC 600x300", SectionType.Concrete), (s.Name, s.SectionType));
            Assert.Equal("C30/37", ((Concrete)s.Material).Name);
            var outline = s.GetBackRefHoldersWhere<SectionItem>().Single().Polygon;
            // The rectangle is centred on the origin: a 300 mm width gives x = ±150, and a 600 mm
            // height gives y = ±300.
            Assert.Equal(new[] { (-150.0, 300.0), (-150, -300), (150, -300), (150, 300) }, outline.Edges.Select(e => (e.StartNode.Value.X, e.StartNode.Value.Y)));
            var rc = s.GetBackRefHoldersWhere<CompositeParams>().Single();
            // The factor of 2 is not set by the test. It comes from the component's default
            // effective elasticity parameter.
            Assert.Equal((AppliedElasticity.ElasticMod_Ecd, 2f), (rc.AppliedElasticity, rc.ElasticityEffParam));
        }

        [Fact]
        public void RCMacro_WithoutAChosenMacroIsRefused()
        {
            // Without a macro picked from the menu, the component gives no section and asks for
            // one.
            var section = Add<RCMacroComponent>().Set(0, "RC");
            Concrete().Wire(0, section, 1);

            Assert.Empty(section.Solve().Out<Section>());
            Assert.Contains("Choose a Section Macro", Errors(section));
        }
        #endregion

        #region members
        [Fact]
        public void Beam_TakesReleasesDirectionImperfectionsElementsGroupAndHaunches()
        {
            var beam = Beam();
            // Release(0, 0) frees X and Y at the start, while its unset Z reads back as infinite.
            Release(0, 0).Wire(0, beam, 3);
            // World Y goes to the direction input 6 and 10 to the angle input 7. Inputs 8 and 9
            // take the bow imperfections of 300 and 200, input 10 takes the 12 elements, and input
            // 11 takes the element type by name.
            beam.Set(6, new RG.Vector3d(0, 1, 0)).Set(7, 10.0).Set(8, 300.0).Set(9, 200.0).Set(10, 12).Set(11, eLineFiniteElementGUI.Tension_bar.ToString());
            ((Grasshopper.Kernel.Parameters.Param_Number)beam.Params.Input[7]).UseDegrees = true;
            Add<StructuralGroupComponent>().Set(0, "Frames").Wire(0, beam, 12);
            Add<HaunchComponent>().Set(1, 400.0).Set(2, 12.0).Set(3, 800.0).Set(8, 8.0).Set(9, 12.0).Set(10, 200.0).Wire(0, beam, 13);

            var b = One<Beam>(beam.Solve());
            Assert.Equal(("B1", 6000.0), (b.Name, b.Edge.Length));
            Assert.Equal(("HotRolled-IorH", "Continuous"), (b.Section.Name, b.ReleaseEnd.Name));
            Assert.Equal((0.0, double.PositiveInfinity), (b.ReleaseStart.X, b.ReleaseStart.Z));
            // The section's Z turned from the edge's Z (world Z) towards world Y is -90 or 270 degrees, plus the 10 degrees given.
            Assert.Equal(10.0, Math.Round(((b.Direction_Deg + 90) % 360 + 360) % 360, 6));
            Assert.Equal((300.0, 200.0, 12, eFE_Type_7dofElem.FE_Type_TensionBar), (b.BowImperfectionY, b.BowImperfectionZ, b.FiniteElementCount, b.FiniteElementType));
            Assert.Equal("Frames", b.StructuralGroup.Name);
            // The haunch is found as an owned-by back-reference holder of the beam. It must also
            // point back to that same beam.
            var haunch = b.GetBackRefHoldersWhere<HaunchedMember>(eReferenceType.eOwnedBy).Single();
            Assert.Equal((400f, 12f, DalraVan.ModelObjects.Structural.HaunchType.HaunchCustom), (haunch.HeightStart, haunch.HeightEnd, haunch.Type));
            Assert.Same(b, haunch.Beam);
        }

        [Fact]
        public void Beam_FiniteElementCountAbove32IsRefused()
        {
            // 33 is one above the largest accepted finite element count of 32.
            var beam = Beam().Set(10, 33).Solve();

            Assert.Empty(beam.Out<Beam>());
            Assert.Contains("Invalid finite element count", Errors(beam));
        }

        [Fact]
        public void Tapering_IsAppliedToABeamOnAWeldedI()
        {
            var beam = Beam(SteelSection("Welded-I"));
            // The tapering takes a name, a start height of 600, an end height of 300 and its
            // placement by name. It is wired to beam input 14.
            Add<TaperingComponent>().Set(0, "T1").Set(1, 600.0).Set(2, 300.0).Set(3, Placement.Top.ToString()).Wire(0, beam, 14);

            var b = One<Beam>(beam.Solve());
            var taper = b.GetBackRefHoldersWhere<TaperedMember>().Single();
            // The eccentricity adjustment is not set here, so SecOriginal is the component's
            // default.
            Assert.Equal(("T1", 600f, 300f, Placement.Top, TaperedEccAdjustment.SecOriginal), (taper.Name, taper.StartHeight, taper.EndHeight, taper.Format, taper.EccentricityAdjustment));
        }

        [Fact]
        public void Tapering_NonPositiveHeightIsRefused()
        {
            var taper = Add<TaperingComponent>().Set(1, 600.0).Set(2, 0.0).Solve();

            Assert.Empty(taper.Out<TaperedMember>());
            Assert.Contains("Start and end height must be larger 0", Errors(taper));
        }

        [Fact]
        public void Haunch_ShorterThan100mmIsRefused()
        {
            // This is the same haunch input as the beam test except the length in input 3: 80 mm
            // here against 800 mm there.
            var haunch = Add<HaunchComponent>().Set(1, 400.0).Set(2, 12.0).Set(3, 80.0).Set(8, 8.0).Set(9, 12.0).Set(10, 200.0).Solve();

            Assert.Empty(haunch.Out<HaunchedMember>());
            Assert.Contains("at least 100 mm long", Errors(haunch));
        }

        [Fact]
        public void Plate_OnAPolygonWithConcrete()
        {
            var plate = Plate();

            var p = One<Plate>(plate.Solve());
            // The average edge length of 500 is a default. Against the 250 mm thickness it is only
            // 2 times the thickness, which triggers the warning below.
            Assert.Equal(("P1", 250.0, 500.0), (p.Name, p.Thickness, p.AverageEdgeLength));
            Assert.Equal("C30/37", ((Concrete)p.Material).Name);
            Assert.Equal(4, p.Polygon.Edges.Count);
            // The element size is below 10 times the thickness.
            Assert.Contains("very small finite element size", string.Join("", plate.RuntimeMessages(GH_RuntimeMessageLevel.Warning)));
        }

        [Fact]
        public void Plate_ZeroThicknessIsRefused()
        {
            var plate = Plate().Set(2, 0.0).Solve();

            Assert.Empty(plate.Out<Plate>());
            Assert.Contains("Plate thickness must be >", Errors(plate));
        }

        [Fact]
        public void Release_NegativeIsFixedZeroIsFreePositiveIsSpring()
        {
            var r = One<Release>(Release(-1, 0, 2.5).Solve());

            Assert.Equal("Custom release", r.Name);
            // Input 4 is left unset and reads back as fixed, like the negative input in X.
            Assert.Equal((double.PositiveInfinity, 0.0, 2.5, double.PositiveInfinity), (r.X, r.Y, r.Z, r.W));
        }
        #endregion

        #region supports
        [Fact]
        public void Support_CompressionOnlyMakesZAContact()
        {
            // Input 3 gives Y a spring of 5. X stays at its default of infinite, and the
            // compression flag turns Z into a negative contact.
            var s = One<Support>(Support(eSupportType.SupportEdge, compressionOnly: true).Set(3, 5.0).Solve());

            Assert.Equal(("Custom support", eSupportType.SupportEdge), (s.Name, s.SupportType));
            Assert.Equal((double.PositiveInfinity, 5.0, eReleaseType.ContactNegative), (s.X, s.Y, s.Z_type));
        }

        [Fact]
        public void SupportEdge_InLocalDirectionsWithoutAnEdgeIsLeftOutOfTheModel()
        {
            // A local-direction edge support with no edge set is dropped when the model is
            // assembled, so no SupportEdge appears in the model.
            var edge = new SupportEdge { Support = new Support("Fixed", eSupportType.SupportEdge, 1e10, 1e10, 1e10, 1e10, 1e10, 1e10, 0), DirectionType = eDirectionType.Local };

            Assert.Empty(Add<NorroRexModelComponent>().Set(0, edge).Set(1, "M").Solve().Out<NorroRexModel>().Single().GetObjectList<SupportEdge>());
        }

        [Fact]
        public void SupportPoint_OnABeamInItsLocalSystem()
        {
            var beam = Beam();
            // The point lies 1500 mm along the beam. Input 5 set to true selects local directions,
            // and input 7 gives an eccentricity in Y of 20.
            var point = Add<SupportPointComponent>().Set(2, new RG.Point3d(1500, 0, 0)).Set(5, true).Set(7, 20.0);
            beam.Wire(0, point, 1);
            Support(eSupportType.SupportPoint).Wire(0, point, 3);

            var sp = One<SupportPoint>(point.Solve());
            // The support must refer to the same beam and edge objects the beam component
            // produced, not copies.
            Assert.Same(beam.Out<Beam>().Single(), sp.StructuralObject);
            Assert.Equal((1500.0, eDirectionType.Local, 20.0), (sp.CSPoint.Value.X, sp.DirectionType, sp.EccY));
            Assert.Same(beam.Out<Beam>().Single().Edge, sp.Edge);
        }

        [Fact]
        public void SupportPoint_OffTheBeamIsRefused()
        {
            // The point lies 100 mm off the beam's line in Y, so it is not on the beam's geometry.
            var point = Add<SupportPointComponent>().Set(2, new RG.Point3d(1500, 100, 0));
            Beam().Wire(0, point, 1);
            Support(eSupportType.SupportPoint).Wire(0, point, 3);

            Assert.Empty(point.Solve().Out<SupportPoint>());
            Assert.Contains("not on the structural objects reference geometry", Errors(point));
        }

        [Fact]
        public void SupportEdge_OnABeamAndOnAPlateEdge()
        {
            var beam = Beam();
            var onBeam = Add<SupportEdgeComponent>();
            beam.Wire(0, onBeam, 1);
            Support(eSupportType.SupportEdge).Wire(0, onBeam, 2);
            // The plane through the origin spanned by world Y and Z is given as the support's
            // coordinate system, which yields UserCoordSys below.
            var onPlate = Add<SupportEdgeComponent>().Set(3, new RG.Plane(RG.Point3d.Origin, RG.Vector3d.YAxis, RG.Vector3d.ZAxis));
            Plate().Wire(0, onPlate, 1);
            Support(eSupportType.SupportEdge).Wire(0, onPlate, 2);
            // Half of this line runs past the plate's bottom edge.
            Line(2000, 0, 0, 6000, 0, 0).Wire(0, onPlate, 8);

            // With no plane given, the support on the beam uses global directions and the beam's
            // own edge.
            var se = One<SupportEdge>(onBeam.Solve());
            Assert.Same(beam.Out<Beam>().Single().Edge, se.Edge);
            Assert.Equal(eDirectionType.Global, se.DirectionType);
            // A support edge wired into a support input hands on its support.
            var again = Add<SupportEdgeComponent>();
            beam.Wire(0, again, 1);
            onBeam.Wire(0, again, 2);
            Assert.Same(One<SupportEdge>(again.Solve()).Support, onBeam.Out<SupportEdge>().Single().Support);
            var sp = One<SupportEdge>(onPlate);
            var edge = Assert.IsType<DalraVan.ModelObjects.Geometry.Line>(sp.Edge);
            // The plate spans x from 0 to 4000, so the line from 2000 to 6000 is cut to 2000 to
            // 4000. Taking the minimum and maximum makes the check independent of the edge's
            // direction, and rounding to 3 decimals absorbs floating-point noise.
            Assert.Equal((2000.0, 4000.0), (Math.Round(Math.Min(edge.StartNode.Value.X, edge.EndNode.Value.X), 3), Math.Round(Math.Max(edge.StartNode.Value.X, edge.EndNode.Value.X), 3)));
            Assert.Equal(eDirectionType.UserCoordSys, sp.DirectionType);
            Assert.Contains("not completely on the plate surface", string.Join("", onPlate.RuntimeMessages(GH_RuntimeMessageLevel.Warning)));
        }

        [Fact]
        public void SupportEdge_OnAPlateWithoutAnEdgeIsRefused()
        {
            // A plate is wired in but no edge line is given, so the edge support is refused.
            var support = Add<SupportEdgeComponent>();
            Plate().Wire(0, support, 1);
            Support(eSupportType.SupportEdge).Wire(0, support, 2);

            Assert.Empty(support.Solve().Out<SupportEdge>());
            Assert.Contains("must specify the edge they support", Errors(support));
        }

        [Fact]
        public void SupportPlate_UnderAPlate()
        {
            // Input 4 set to true gives local directions. The support takes the plate's own
            // polygon object.
            var support = Add<SupportPlateComponent>().Set(0, "Ground").Set(4, true);
            var plate = Plate();
            plate.Wire(0, support, 1);
            Support(eSupportType.SupportSurface).Wire(0, support, 2);

            var sp = One<SupportPlate>(support.Solve());
            Assert.Equal(("Ground", eDirectionType.Local), (sp.Name, sp.DirectionType));
            Assert.Same(plate.Out<Plate>().Single(), sp.Plate);
            Assert.Same(sp.Plate.Polygon, sp.Polygon);
        }

        [Fact]
        public void SupportPlate_WithAPointSupportModelIsRefused()
        {
            // A point-type support model under a plate is refused, because a plate support needs a
            // surface support type.
            var support = Add<SupportPlateComponent>();
            Plate().Wire(0, support, 1);
            Support(eSupportType.SupportPoint).Wire(0, support, 2);

            Assert.Empty(support.Solve().Out<SupportPlate>());
            Assert.Contains("must be of surface support type", Errors(support));
        }
        #endregion

        #region links and diaphragm
        [Fact]
        public void LinkLine_BetweenTwoParallelLines()
        {
            // Input 5 gets 1.5, which is above the allowed range. It is capped to 1.0 and only a
            // remark is raised, not an error.
            var link = Add<LinkLineComponent>().Set(1, "L1").Set(5, 1.5);
            Line(0, 0, 0, 3000, 0, 0).Wire(0, link, 2);
            Line(0, 0, 500, 3000, 0, 500).Wire(0, link, 3);
            Release().Wire(0, link, 4);

            var l = Assert.IsType<LinkLine>(One<Link>(link.Solve()));
            Assert.Equal(("L1", 1.0), (l.Name, (double)l.InterfacePosition));
            Assert.Equal(500.0, l.LinkB.StartNode.Value.Z);
            Assert.Contains("capped between 0 and 1", string.Join("", link.RuntimeMessages(GH_RuntimeMessageLevel.Remark)));
        }

        [Fact]
        public void LinkLine_BetweenLinesEqualButForRoundingOrFacingOppositeWays()
        {
            // Lengths 50 and 49.99999999999999, the lines side by side in plan.
            var link = Add<LinkLineComponent>().Set(1, "L2");
            Line(0.1, 0.1, 0, 30.1, 40.1, 0).Wire(0, link, 2);
            Line(40.1, -29.9, 0, 70.1, 10.1, 0).Wire(0, link, 3);
            Release().Wire(0, link, 4);
            Assert.IsType<LinkLine>(One<Link>(link.Solve()));

            // The second line runs the other way and is shifted along its axis, as the first reversed would be.
            var hinge = new DalraVan.ModelObjects.Structural.Release("Hinge", 0, 0, 0, 0, 0, 0, 0);
            // Both lines are 3000 long. The second runs from x 3500 down to 500 at z 500, and the
            // model component must keep the link.
            var reversed = new LinkLine(new(new(0, 0, 0), new(3000, 0, 0)), new(new(3500, 0, 500), new(500, 0, 500)), hinge, 0.5, "L3");
            Assert.Single(Add<NorroRexModelComponent>().Set(0, reversed).Set(1, "M").Solve().Out<NorroRexModel>().Single().GetObjectList<LinkLine>());
        }

        [Fact]
        public void LinkLine_NonParallelLinesAreRefused()
        {
            var link = Add<LinkLineComponent>();
            Line(0, 0, 0, 3000, 0, 0).Wire(0, link, 2);
            // The second line runs along Y while the first runs along X, so they are not parallel.
            Line(0, 0, 500, 0, 3000, 500).Wire(0, link, 3);
            Release().Wire(0, link, 4);

            Assert.Empty(link.Solve().Out<Link>());
            Assert.Contains("Lines must be paralell", Errors(link));
        }

        [Fact]
        public void LinkPoint_BetweenPointsOnTwoBeams()
        {
            // Both points lie at x = 1000, one on each line, and input 7 gives an interface
            // position of 0.5.
            var link = Add<LinkPointComponent>().Set(1, "LP").Set(2, new GH_Point(new RG.Point3d(1000, 0, 0))).Set(3, new GH_Point(new RG.Point3d(1000, 0, 800))).Set(7, 0.5);
            Line(0, 0, 0, 3000, 0, 0).Wire(0, link, 4);
            Line(0, 0, 800, 3000, 0, 800).Wire(0, link, 5);
            Release().Wire(0, link, 6);

            var l = Assert.IsType<LinkPoint>(One<Link>(link.Solve()));
            Assert.Equal(("LP", 0.5), (l.Name, (double)l.InterfacePosition));
            Assert.Equal((1000.0, 800.0), (l.LinkA.Value.X, l.LinkB.Value.Z));
            // The reference edge of B is the second 3000 mm line.
            Assert.Equal(3000.0, l.LinkBRefEdge.Length);
        }

        [Fact]
        public void LinkPoint_PointOffItsEdgeIsRefused()
        {
            // Point A is 50 mm off its line in Y, so the error names LinkA.
            var link = Add<LinkPointComponent>().Set(2, new GH_Point(new RG.Point3d(1000, 50, 0))).Set(3, new GH_Point(new RG.Point3d(1000, 0, 800)));
            Line(0, 0, 0, 3000, 0, 0).Wire(0, link, 4);
            Line(0, 0, 800, 3000, 0, 800).Wire(0, link, 5);
            Release().Wire(0, link, 6);

            Assert.Empty(link.Solve().Out<Link>());
            Assert.Contains("LinkA is not on provided edge", Errors(link));
        }

        [Fact]
        public void Diaphragm_OnALoadTransferSurface()
        {
            // The load transfer surface is named "Roof" and lies on a 6 m x 4 m polygon. The
            // diaphragm must refer to that exact surface object.
            var lts = Add<CSLoadTransferSurfaceComponent>().Set(0, "Roof");
            Polygon((0, 0), (6000, 0), (6000, 4000), (0, 4000)).Wire(0, lts, 1);
            var diaphragm = Add<DiaphragmComponent>().Set(0, "D1");
            lts.Wire(0, diaphragm, 1);

            var d = One<Diaphragm>(diaphragm.Solve());
            Assert.Equal("D1", d.Name);
            Assert.Same(lts.Out<LoadTransferSurface>().Single(), d.LoadTransferSurface);
        }
        #endregion
    }
}
