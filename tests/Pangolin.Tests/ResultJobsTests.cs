/*
 * Checks calculation settings and result components against results that have been through an
 * .elrofen file. Build turns deserialization proxies into result objects, and LoadSavedModel saves
 * them on a beam next to a bare beam, two combinations and two portions. It then returns the model
 * that ElrofenLoaderComponent reads back. Tests find objects in that loaded model by name with B,
 * LC and P, so every result they check is one that survived the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.IO;
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.Calculation.Design;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.General.Portions;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization.Errors;
using Grasshopper.Kernel;
using NorroRex.ModelObjects.Sections;
using Pangolin.Components;
using Pangolin.Components.Calculation;
using Pangolin.Components.Result;
using Xunit;

namespace Pangolin.Tests
{
    /// <summary>
    /// Calculation settings and result jobs. Results reach the plug-in on beams read from an .elrofen file, so each test
    /// saves a beam with its BeamResult, loads the file with ElrofenLoaderComponent and feeds what it read to the components.
    /// </summary>
    public class ResultJobsTests
    {
        /// <summary>
        /// Makes sure PluginHost's static constructor has loaded Pangolin.gha.
        /// </summary>
        public ResultJobsTests() => PluginHost.Load();

        private static T Build<T>(ModelObject.CSModelObjectProxy<T> proxy) where T : ModelObject
        {
            // Each built object gets a new InstanceGuid before Deserialize, which turns the filled
            // proxy into the model object.
            proxy.InstanceGuid = Guid.NewGuid();
            return proxy.Deserialize(new SpecificErrorHandler(proxy, null, new BasicErrorHandler()));
        }

        /// <summary>
        /// Only Z is nonzero across the three stations: 0, z/2 and z. For example, Displacement(-2)
        /// gives 0, -1, -2.
        /// </summary>
        private static DisplacementResult Displacement(float z) =>
            Build(new DisplacementResult.DeserializationProxy { X = { 0, 0, 0 }, Y = { 0, 0, 0 }, Z = { 0, z / 2, z }, Rx = { 0, 0, 0 }, Ry = { 0, 0, 0 }, Rz = { 0, 0, 0 }, W = { 0, 0, 0 }, Rxx = { 0, 0, 0 } });

        /// <summary>
        /// Beam "B1" (I 200, 6 m) with results for "ULS1": first- and second-order forces and displacements, two buckling
        /// modes and a steel design; beam "B2" without results; combination "ULS2" with no result; portions "P1" and "P2".
        /// Saved with ElrofenIOHandler and read back by ElrofenLoaderComponent.
        /// </summary>
        private static NorroRexModel LoadSavedModel()
        {
            var steel = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 340, 40, 80);
            var section = SectionBuilder.BuildSectionByMacro(new RolledIorH(200, 100, 6, 10, 15), steel, "I 200", eShapingMethod.ShapingMethod_HotRolled, out _);
            var line = new Line(new Point3D(0, 0, 0), new Point3D(6000, 0, 0));
            // The same release is used at both ends of both beams.
            var rigid = new Release("Rigid", -1, -1, -1, -1, -1, -1, -1);
            var beam = new Beam(line, section, rigid, rigid, "B1");
            // B2 lies 1000 away in Y and gets no BeamResult.
            var bare = new Beam(new Line(new Point3D(0, 1000, 0), new Point3D(6000, 1000, 0)), section, rigid, rigid, "B2");
            // The only load case: both combinations use it, and the global settings test picks it
            // as the self-weight case.
            var dead = new LoadCase(new LoadGroupData.Permanent("G"), name: "Dead");
            var uls1 = new LoadCombination("ULS1");
            var uls2 = new LoadCombination("ULS2");
            var force1 = Build(new ForceResult.DeserializationProxy { N = { 1, 2, 2, 3 }, Vy = { 0, 0, 0, 0 }, Vz = { 4, 5, 5, 6 }, My = { 0, 7, 7, 0 }, Mz = { 0, 0, 0, 0 }, T = { 0, 0, 0, 0 }, B = { 0, 0, 0, 0 } });
            // The two force sets differ only in My, 7 against 8, so a test can tell first and
            // second order apart.
            var force2 = Build(new ForceResult.DeserializationProxy { N = { 1, 2, 2, 3 }, Vy = { 0, 0, 0, 0 }, Vz = { 4, 5, 5, 6 }, My = { 0, 8, 8, 0 }, Mz = { 0, 0, 0, 0 }, T = { 0, 0, 0, 0 }, B = { 0, 0, 0, 0 } });
            // Only ULS1 gets a result. Second-order displacement ends at -2, and there are two
            // buckling modes whose end Z values are 1 and -1.
            var combResult = Build(new LoadCombinationResult.DeserializationProxy
            {
                LoadCombination = uls1, FirstOrderForce = force1, SecondOrderForce = force2,
                FirstOrderDispl = Displacement(-1.5f), SecondOrderDispl = Displacement(-2f),
                BucklingEigenValues = { 12.5f, 30f }, BucklingSensitivityFactors = { 0.9f, 0.1f }, BucklingDispls = { Displacement(1), Displacement(-1) },
            });
            // Four design entries, all for ULS1, matching the four force stations.
            var design = Build(new DesignSteelBeam.DeserializationProxy
            {
                Combination = { uls1, uls1, uls1, uls1 }, R_Sign = { 0.1f, 0.6f, 0.6f, 0.2f },
                SignVer = { SteelDesignType.EN1993_1_1_Pure, SteelDesignType.EN1993_1_1_General, SteelDesignType.EN1993_1_1_General, SteelDesignType.EN1993_1_1_Pure },
                SignPlForm = { SteelDesignSubform.EN1993_GeneralElastic, SteelDesignSubform.EN1993_PureTension, SteelDesignSubform.EN1993_PureTension, SteelDesignSubform.EN1993_GeneralElastic },
                R_Stab = { 0.6f, 0.6f, 0.6f, 0.6f }, R_Pure_My = { 0, 0.5f, 0.5f, 0 }, R_Pure_T = { 0, 0, 0, 0 },
            });
            // The three Params are the stations along the beam that the displacement component
            // reports.
            var result = Build(new BeamResult.DeserializationProxy { Beam = beam, Params = { 0, 0.5, 1 }, LoadCombinationResults = { combResult }, DesignSteelBeam = design });
            var p1 = new ModelPortion { Name = "P1", Items = { beam } };
            var p2 = new ModelPortion { Name = "P2", Items = { bare } };
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");
            // ULS2 exists in the file through its combination item but has no result on any beam.
            ElrofenIOHandler.Save(new NorroRexModel(new ModelObject[] { beam, bare, new LoadCombItem(uls1, dead, 1.35), new LoadCombItem(uls2, dead, 1), result, p1, p2 }), path);

            var loader = PluginHost.Add<ElrofenLoaderComponent>().Set(0, path).Solve();
            // The file is removed once the loader has solved, so later steps use only the loaded
            // model.
            File.Delete(path);
            // On failure the message lists every loader error.
            Assert.True(Errors(loader).Count == 0, string.Join("\n", Errors(loader)));
            return loader.Out<NorroRexModel>().Single();
        }

        /// <summary>
        /// Single throws unless exactly one object of the type has the name.
        /// </summary>
        private static Beam B(NorroRexModel model, string name) => model.GetObjectList<Beam>().Single(o => o.Name == name);
        private static LoadCombination LC(NorroRexModel model, string name) => model.GetObjectList<LoadCombination>().Single(o => o.Name == name);
        private static ModelPortion P(NorroRexModel model, string name) => model.GetObjectList<ModelPortion>().Single(o => o.Name == name);

        private static List<string> Errors(GH_Component component) => component.RuntimeMessages(GH_RuntimeMessageLevel.Error).ToList();

        [Fact]
        public void SettingsComponentsMakeResultDesignAndGlobalSettings()
        {
            var model = LoadSavedModel();
            var uls1 = LC(model, "ULS1");
            var p1 = P(model, "P1");

            // Input 2 set to false turns off one flag; the assertion below expects only
            // PlateStresses to be off.
            var result = PluginHost.Add<ResultSettingsComponent>().Set(2, false).Solve().Out<ResultSettings>().Single();
            // Order and buckling factor are given as enum names in text.
            var design = PluginHost.Add<DesignSettingsComponent>().Set(0, uls1).Set(1, "DesignSettings_HighestOrder").Set(2, p1).Set(4, true)
                .Set(7, "First").Solve();
            // Input 1 is the eigenvalue limit, 5.0.
            var global = PluginHost.Add<GlobalModelSettingsComponents>().Set(0, model.GetObjectList<LoadCase>().Single()).Set(1, 5.0).Solve();

            Assert.Equal((true, true, false, true), (result.BeamForces, result.PlateForces, result.PlateStresses, result.Reactions));
            Assert.Empty(Errors(design));
            var settings = design.Out<DesignSettings>().Single();
            Assert.Same(uls1, settings.Combinations.Single());
            Assert.Equal((DesignOrder.DesignSettings_HighestOrder, true, BucklingFactor.First), (settings.Order, settings.SteelCrossSectionGm1, settings.BucklingFactor));
            Assert.Same(p1, settings.SteelCrossSectionCheckPortion);
            // No buckling portion was given, yet it equals P1, the cross-section check portion.
            Assert.Same(p1, settings.BucklingCheckPortion);
            var globalSettings = global.Out<GlobalSettingsObject>().Single();
            Assert.Equal(("Dead", 5.0), (globalSettings.SelfWeightCase.Name, globalSettings.EigenValueLimit));

            // The file's GLOBAL object holds the limit, and loading restores it.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");
            ElrofenIOHandler.Save(new NorroRexModel(globalSettings), path);
            // A file holding only the settings object is loaded back with ElrofenIOHandler.
            var loaded = ElrofenIOHandler.LoadImportFile(path, out var errors, out _, out _);
            File.Delete(path);
            Assert.Empty(errors.Errors);
            Assert.Equal(5.0, loaded.GlobalSettingsObject.EigenValueLimit);
        }

        [Fact]
        public void DesignSettingsWithTwoDifferentPortionsReportsItAndBucklesOnTheCheckPortion()
        {
            var model = LoadSavedModel();

            // Inputs 2 and 6 get different portions.
            var design = PluginHost.Add<DesignSettingsComponent>().Set(0, LC(model, "ULS1"))
                .Set(2, P(model, "P1")).Set(6, P(model, "P2")).Solve();

            // One error reports the mismatch, and both checks end up on P1, the portion from input
            // 2.
            Assert.Single(Errors(design));
            var settings = design.Out<DesignSettings>().Single();
            Assert.Equal(("P1", "P1"), (settings.SteelCrossSectionCheckPortion.Name, settings.BucklingCheckPortion.Name));
        }

        [Fact]
        public void ForceAndDisplacementResultsOfALoadedBeamAndItsDisplacedMesh()
        {
            var model = LoadSavedModel();
            var beam = B(model, "B1");
            var uls1 = LC(model, "ULS1");
            var document = new GH_Document();

            var forces = PluginHost.Add<InternalForceResultComponent>(document).Set(0, beam).Set(1, uls1);
            // The first forces component uses the default order; this one and the displacements
            // ask for second order.
            var forces2 = PluginHost.Add<InternalForceResultComponent>(document).Set(0, beam).Set(1, uls1).Set(2, "SecondOrder");
            var displacements = PluginHost.Add<DisplacementResultComponent>(document).Set(0, beam).Set(1, uls1).Set(2, "SecondOrder");
            var mesh = PluginHost.Add<DisplacedMeshComponent>(document).Set(1, 10.0);
            // Output 9 of the displacements feeds the mesh, which is scaled by 10 on input 1.
            displacements.Wire(9, mesh, 0);
            mesh.Solve();

            // The force stations repeat the middle one, giving four entries against three
            // displacement stations.
            Assert.Equal(new[] { 0, 0.5, 0.5, 1 }, forces.Out<double>(0));
            Assert.Equal(new[] { 1.0, 2, 2, 3 }, forces.Out<double>(1));
            Assert.Equal(new[] { 0.0, 7, 7, 0 }, forces.Out<double>(4));
            // My is 7 in first order and 8 in second.
            Assert.Equal(new[] { 0.0, 8, 8, 0 }, forces2.Out<double>(4));
            Assert.Equal(new[] { 0, 0.5, 1 }, displacements.Out<double>(0));
            // Second-order Z runs 0, -1, -2.
            Assert.Equal(new[] { 0.0, -1, -2 }, displacements.Out<double>(3));
            Assert.Empty(Errors(mesh));
            // The end section is moved down by 10 x 2 mm against the start section.
            var vertices = mesh.Out<Rhino.Geometry.Mesh>().SelectMany(m => m.Vertices.ToPoint3dArray()).ToList();
            // The highest vertex within 1 of x is the top of the section at that station.
            double Top(double x) => vertices.Where(v => Math.Abs(v.X - x) < 1).Max(v => v.Z);
            // With the scale of 10 and an end Z of -2, the end top lies 20 below the start top;
            // the check uses 3 decimals.
            Assert.Equal(Top(0) - 20, Top(6000), 3);
        }

        [Fact]
        public void BucklingAndDesignResultsOfALoadedBeam()
        {
            var model = LoadSavedModel();
            var beam = B(model, "B1");

            var buckling = PluginHost.Add<BucklingResultComponent>().Set(0, beam).Set(1, LC(model, "ULS1")).Solve();
            // The design result takes no combination input.
            var design = PluginHost.Add<DesignResultComponent>().Set(0, beam).Solve();

            Assert.Equal(new[] { 12.5, 30 }, buckling.Out<double>(0));
            // The factors were stored as floats, so they are rounded before comparison.
            Assert.Equal(new[] { 0.9, 0.1 }, buckling.Out<double>(1).Select(f => Math.Round(f, 6)));
            // Each mode shape comes out as a DisplacementResult, and its end Z is 1 or -1.
            Assert.Equal(new[] { 1f, -1f }, buckling.Out<DisplacementResult>(2).Select(d => d.Z[2]));
            Assert.Equal(new[] { 0, 0.5, 0.5, 1 }, design.Out<double>(0));
            Assert.Equal(new[] { "ULS1" }, design.Out<LoadCombination>(1).Select(c => c.Name).Distinct());
            // The design ratios are floats as well, so they are rounded.
            Assert.Equal(new[] { 0.1, 0.6, 0.6, 0.2 }, design.Out<double>(2).Select(f => Math.Round(f, 6)));
            Assert.Equal("EN1993_1_1_General", design.Out<string>(3)[1]);
            Assert.Equal("EN1993_PureTension", design.Out<string>(6)[1]);
            // Output 11 gives the stored My ratios: 0, 0.5, 0.5, 0.
            Assert.Equal(new[] { 0, 0.5, 0.5, 0 }, design.Out<double>(11));
        }

        [Fact]
        public void ResultComponentsReportABeamWithoutResultsAndACombinationWithoutResult()
        {
            var model = LoadSavedModel();
            var bare = B(model, "B2");
            var uls2 = LC(model, "ULS2");
            var document = new GH_Document();
            var onBare = new GH_Component[]
            {
                PluginHost.Add<InternalForceResultComponent>(document).Set(0, bare).Set(1, uls2),
                PluginHost.Add<DisplacementResultComponent>(document).Set(0, bare).Set(1, uls2),
                PluginHost.Add<BucklingResultComponent>(document).Set(0, bare).Set(1, uls2),
                PluginHost.Add<DesignResultComponent>(document).Set(0, bare),
            };
            var beam = B(model, "B1");
            var onUls2 = new GH_Component[]
            {
                PluginHost.Add<InternalForceResultComponent>(document).Set(0, beam).Set(1, uls2),
                PluginHost.Add<DisplacementResultComponent>(document).Set(0, beam).Set(1, uls2),
                PluginHost.Add<BucklingResultComponent>(document).Set(0, beam).Set(1, uls2),
            };
            // All seven components share one document, so this single Solve runs them all.
            onBare[0].Solve();

            // A beam without any results gets one error that names its InstanceGuid.
            Assert.All(onBare, c => Assert.Equal("Error: the beam has no results: " + bare.InstanceGuid, Errors(c).Single()));
            // A beam with results, but none for the given combination, gets a different error.
            Assert.All(onUls2, c => Assert.Equal("Error: the beam has no results for the specified load combination: " + beam.InstanceGuid, Errors(c).Single()));
            // In both cases the first output stays empty.
            Assert.All(onBare.Concat(onUls2), c => Assert.Empty(c.Params.Output[0].VolatileData.AllData(true)));
        }
    }
}
