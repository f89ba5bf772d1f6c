/*
 * xUnit tests that build steel sections from parametric macros and check the result. Each test
 * creates a macro and passes it with one shared material to the builder. It then reads the built
 * section's plate segments, outline polygon and steel design parameters through their
 * back-references. Plates are compared as flattened coordinate tuples, and outlines as sequences
 * of corners. The successful builds return empty problem text. The last test checks the failure
 * path, where no section is produced and the problem text is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.Constants;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.Serialization.Desc;
using DalraVan.Serialization.Diff.DynamicDesc;
using DalraVan.Serialization.Errors;
using NorroRex.ModelObjects.Sections;
using Xunit;

namespace Pangolin.Tests
{
    public class SectionBuilderTests
    {
        /// <summary>
        /// Shared material passed to every build in this class.
        /// </summary>
        private static readonly Steel S355 = new Steel("S355", 210000, 0.3, 1.2e-5, 1.2e-5, 7850, 355, 335, 510, 470, 40, 80);

        /// <summary>
        /// Flattens a plate into (start x, start y, end x, end y, thickness). A plate whose nodes
        /// run the other way fails an equality check against the expected tuples.
        /// </summary>
        private static (double, double, double, double, float) Plate(SecDraft_PlateSegment p)
            => (p.Edge.StartNode.Value.X, p.Edge.StartNode.Value.Y, p.Edge.EndNode.Value.X, p.Edge.EndNode.Value.Y, p.Thickness);

        /// <summary>
        /// Takes the start node of each edge, so each corner appears once, in edge order. The
        /// expected arrays therefore fix both the winding and the first corner.
        /// </summary>
        private static IEnumerable<(double, double)> Corners(Polygon polygon)
            => polygon.Edges.Select(e => (e.StartNode.Value.X, e.StartNode.Value.Y));

        /// <summary>
        /// Single() throws unless the section has exactly one holder of the requested type, so
        /// these helpers also assert that the holder is unique.
        /// </summary>
        private static IReadOnlyList<SecDraft_PlateSegment> Plates(Section s) => s.GetBackRefHoldersWhere<SecDraft_Section>().Single().PlateSegments;
        private static SectionDesignParam_Steel Design(Section s) => s.GetBackRefHoldersWhere<SectionDesignParam_Steel>().Single();
        private static Polygon Outline(Section s) => s.GetBackRefHoldersWhere<SectionItem>().Single().Polygon;

        /// <summary>
        /// Gives the proxy a fresh guid, then deserializes it from an object description with no
        /// attributes. The result is a stiffener built only from the properties set on the proxy.
        /// </summary>
        private static T Make<T>(ModelObject.CSModelObjectProxy<T> proxy, ObjectType type) where T : ModelObject
        {
            proxy.InstanceGuid = Guid.NewGuid();
            return proxy.Deserialize(new SpecificErrorHandler(proxy, new ObjDesc(type, new List<DynamicAttrDesc>()), new BasicErrorHandler()));
        }

        [Fact]
        public void RolledI_PlatesOutlineNecksAndParametersFollowItsDimensions()
        {
            // Positional arguments are H, B, Tw, Tf, R, matching the named call in the last test.
            var macro = new RolledIorH(200, 100, 6, 10, 15);

            Section section = SectionBuilder.BuildSectionByMacro(macro, S355, "I 200", eShapingMethod.ShapingMethod_HotRolled, out string problems);

            Assert.Equal("", problems);
            // A successful build stores the section on the macro, and the failure test checks that
            // this does not happen.
            Assert.Same(section, macro.Section);
            Assert.Equal(SectionType.Steel_StandardMacro, section.SectionType);
            var plates = Plates(section);
            // Plates lie on mid-thickness lines. Flange centrelines sit at ±(200 - 10)/2 = ±95.
            // The web runs between them, and each flange is split at the web into two halves, top
            // pair first.
            Assert.Equal(new[] { (0.0, -95.0, 0.0, 95.0, 6f), (-50, 95, 0, 95, 10), (0, 95, 50, 95, 10), (-50, -95, 0, -95, 10), (0, -95, 50, -95, 10) }, plates.Select(Plate));
            var outline = Outline(section);
            Assert.True(outline.IsValid());
            Assert.Empty(outline.Holes);
            // The outline runs counterclockwise from the bottom-left corner. Web faces are at ±6/2
            // = ±3 and inner flange faces at ±(100 - 10) = ±90. The 15 mm root radius adds no
            // corners, leaving 12.
            Assert.Equal(new[] { (-50.0, -100.0), (50, -100), (50, -90), (3, -90), (3, 90), (50, 90), (50, 100), (-50, 100), (-50, 90), (-3, 90), (-3, -90), (-50, -90) }, Corners(outline));
            var necks = plates[0].GetBackRefHoldersWhere<RolledConnection>();
            // Two connections of radius 15, holding the flanges in the order top-left, top-right,
            // bottom-left, bottom-right.
            Assert.Equal(new[] { 15.0, 15.0 }, necks.Select(n => n.Radius));
            Assert.Equal(new[] { plates[1], plates[2], plates[3], plates[4] }, necks.SelectMany(n => n.Flanges));
            var design = Design(section);
            Assert.Equal(new[] { plates[0] }, design.ShearZ_PlateSegments);
            Assert.Equal(new[] { plates[1], plates[2] }, design.TopFlangePlates);
            Assert.Equal(eSectionShape.SectionShape_ParallelFlanged_I, design.SectionShape);
            Assert.Equal(SectionGeometryClosedness.SectionType_Open, design.SectionType);
            // h/b = 2 > 1.2 and tf <= 40 mm: curve a about y, b about z; h/b <= 2: curve a for lateral-torsional buckling.
            Assert.Equal((BucklingCurve.BucklingCurve_A, BucklingCurve.BucklingCurve_B, BucklingCurve.BucklingCurve_A), (design.BucklingCurveY, design.BucklingCurveZ, design.BucklingCurveLTB));
            // Hd = 200 - 10 = 190, the distance between the flange centrelines.
            Assert.Equal(190f, design.Hd);
        }

        [Fact]
        public void WeldedBox_HasFlangesSplitAtTheWebsAndAHole()
        {
            var macro = new WeldedBox(H: 700, B: 1100, Bw: 800, Tf1: 25, Tf2: 30, Tw1: 15, Tw2: 15);

            // Goes through the singleton instance rather than the static entry point, and yields
            // the same kind of result.
            Section section = SectionByMacroBuilder.Instance.BuildSectionByMacro(macro, S355, "Box", eShapingMethod.ShapingMethod_Welded, out string problems);

            Assert.Equal("", problems);
            var design = Design(section);
            // Web centrelines are at ±(800/2 + 15/2) = ±407.5. They run from the bottom flange
            // centreline, -(350 - 30/2) = -335, up to the top one at 350 - 25/2 = 337.5.
            Assert.Equal(new[] { (-407.5, -335.0, -407.5, 337.5, 15f), (407.5, -335, 407.5, 337.5, 15) }, design.ShearZ_PlateSegments.Select(Plate));
            // Each flange becomes three plates: two overhangs and the span between the webs.
            Assert.Equal(new[] { (-550.0, 337.5, -407.5, 337.5, 25f), (-407.5, 337.5, 407.5, 337.5, 25), (407.5, 337.5, 550, 337.5, 25) }, design.TopFlangePlates.Select(Plate));
            Assert.Equal(3, design.BottomFlangePlates.Count);
            Assert.Equal(8, Plates(section).Count);
            var outline = Outline(section);
            Assert.True(outline.IsValid());
            Assert.Equal(12, outline.Edges.Count);
            // The hole lies on the inner faces: x = ±(407.5 - 7.5) = ±400, y = 350 - 25 = 325 and
            // y = -350 + 30 = -320.
            Assert.Equal(new[] { (-400.0, -320.0), (-400, 325), (400, 325), (400, -320) }, Corners(outline.Holes.Single()));
            Assert.Equal(SectionGeometryClosedness.SectionType_Closed, design.SectionType);
            Assert.Equal(eSectionShape.SectionShape_Welded_Box, design.SectionShape);
            // Welded shapes get no rolled connections.
            Assert.Empty(Plates(section).SelectMany(p => p.GetBackRefHoldersWhere<RolledConnection>()));
        }

        [Fact]
        public void ColdZ_KeepsItsEdgeAndIntermediateStiffenersAsFoldedPlates()
        {
            var lip = Make(new SecDraft_EdgeStiffener.DeserializationProxy
            {
                Name = "lip", Type = EdgeStiffnerType.Stiffener_Edge_OneFolding, BucklingType = PlateBucklingType.SectionDrafter_PlateCalcEff,
                Radius = [4], Length = [15], AngleDeg = [90],
            }, ObjectType.SECDRAFT_EDGE_STIFFENER);
            var vee = Make(new SecDraft_IntermediateStiffener.DeserializationProxy
            {
                Name = "vee", Type = IntermediateStiffnerType.Stiffener_Inter_Triangle, DistanceFrom = eEnd.Relative, Distance = 0.5f,
                PlateSide = PlateSide.Left, Length1 = 20, Height = 5,
            }, ObjectType.SECDRAFT_INTERMEDIATE_STIFFENER);
            // The lip goes on the top edge and the V stiffener on the web. The bottom edge
            // stiffener is left unset.
            var macro = new ColdZWithCFS(H: 150, B1: 50, B2: 50, T: 2, R: 4) { CFSEdgeTop = lip, CFSWeb = vee };

            Section section = SectionBuilder.BuildSectionByMacro(macro, S355, "Z 150", eShapingMethod.ShapingMethod_ColdFormed, out string problems);

            Assert.Equal("", problems);
            // Bottom flange, web below the V, the V's two legs (5 mm to the web's left), web above it, top flange, lip turned down;
            // the outline spans x = -49.5 (bottom flange end) to 49.5 (the lip's outer face).
            Assert.Equal(new[] { (-49.5, -74.0, -0.5, -74.0, 2f), (-0.5, -74, -0.5, -10, 2), (-0.5, -10, -5.5, 0, 2), (-5.5, 0, -0.5, 10, 2), (-0.5, 10, -0.5, 74, 2), (-0.5, 74, 48.5, 74, 2), (48.5, 74, 48.5, 59, 2) },
                Plates(section).Select(Plate));
            var plates = Plates(section);
            // The builder swaps in its own stiffener object but copies length and angle into it.
            // It then links the new stiffener to the top flange plate and to that plate's end
            // node.
            Assert.NotSame(lip, macro.CFSEdgeTop);
            Assert.Equal(new[] { 15f }, macro.CFSEdgeTop.Length);
            Assert.Equal(new[] { 90f }, macro.CFSEdgeTop.AngleDeg);
            Assert.Same(plates[5], macro.CFSEdgeTop.PlateSegment);
            Assert.Same(plates[5].Edge.EndNode, macro.CFSEdgeTop.Node);
            Assert.Equal((eEnd.Relative, 0.5f, 20f), (macro.CFSWeb.DistanceFrom, macro.CFSWeb.Distance, macro.CFSWeb.Length1));
            // The intermediate stiffener is tied to the web part below the V.
            Assert.Same(plates[1], macro.CFSWeb.PlateSegment);
            Assert.Null(macro.CFSEdgeBottom);
            Assert.True(Outline(section).IsValid());
            Assert.Equal(16, Outline(section).Edges.Count);
            // Two 90 degree corners, the lip, and the V's folds of 26.6 + 53.1 + 26.6 degrees.
            Assert.Equal(3 + 4 * Math.Atan(0.5) / (Math.PI / 2), Design(section).NumberOf90DegreeFoldings, 3);
            // Only the straight web parts carry shear, not the V's legs.
            Assert.Equal(new[] { plates[1], plates[4] }, Design(section).ShearZ_PlateSegments);
        }

        [Fact]
        public void ColdSigma_WebPressedInBetweenItsVerticalPartsIsFiveWebPlates()
        {
            var macro = new ColdSigmaWithCFS(H: 150, B1: 60, B2: 60, T: 2, R: 4, A1: 40, A2: 40, A: 45, D: 20);

            Section section = SectionBuilder.BuildSectionByMacro(macro, S355, "Sigma 150", eShapingMethod.ShapingMethod_ColdFormed, out string problems);

            Assert.Equal("", problems);
            // Bottom flange, web parts to 40 from the outer faces, 45 degree slopes 20 deep, the pressed-in middle part, top flange.
            var plates = Plates(section);
            // The web lies at -30 + 1 = -29. Its straight parts end 40 from the outer faces, at y
            // = ±35. The 45 degree slopes move 20 inward to x = -9, which puts their ends at ±15.
            // Y values are rounded because the slope ends come from trigonometry.
            Assert.Equal(new[] { (30.0, -74.0, -29.0, -74.0, 2f), (-29, -74, -29, -35, 2), (-29, -35, -9, -15, 2), (-9, -15, -9, 15, 2), (-9, 15, -29, 35, 2), (-29, 35, -29, 74, 2), (-29, 74, 30, 74, 2) },
                plates.Select(Plate).Select(p => (p.Item1, Math.Round(p.Item2, 9), p.Item3, Math.Round(p.Item4, 9), p.Item5)));
            var outline = Outline(section);
            Assert.True(outline.IsValid());
            Assert.Equal(16, outline.Edges.Count);
            Assert.Equal((-30.0, 30.0, -75.0, 75.0), (Corners(outline).Min(p => p.Item1), Corners(outline).Max(p => p.Item1), Corners(outline).Min(p => p.Item2), Corners(outline).Max(p => p.Item2)));
            var design = Design(section);
            Assert.Equal(plates.Skip(1).Take(5), design.ShearZ_PlateSegments);
            // Hd = 150 - 2. The folds are two 90 degree corners plus four 45 degree ones, 2 +
            // 4·0.5 = 4.
            Assert.Equal((148f, 4f), (design.Hd, design.NumberOf90DegreeFoldings));
            Assert.Equal((DesignCode.Standard_EN1993_1_3, BucklingCurve.BucklingCurve_B), (design.DesignCode_Strength, design.BucklingCurveY));
        }

        [Fact]
        public void WebThickerThanTheFlange_GivesTheBuildersProblemTextAndNoSection()
        {
            // A web 120 thick puts its faces at ±60, past the flange edges at ±50. The outline
            // then crosses itself and the build fails.
            var macro = new RolledIorH(H: 200, B: 100, Tw: 120, Tf: 10, R: 15);

            Section section = SectionBuilder.BuildSectionByMacro(macro, S355, "Bad", eShapingMethod.ShapingMethod_HotRolled, out string problems);

            Assert.Null(section);
            Assert.Null(macro.Section);
            Assert.Equal("General geometric error, usually self intersection.", problems);
        }
    }
}
