/*
 * Builds one small model holding an object of each kind the file format has to carry, saves it,
 * and checks what comes back. BuildModel is the shared fixture. Each test creates its own model
 * and a unique temporary path, saves, reloads or compares, deletes the file, and then asserts, so
 * no state is shared between tests. The checks cover value and reference round trips, metadata and
 * logs, attribute diffs and deep copies, refusal of files that are too new or hold no archive, and
 * the model comparer over two saved files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.IO;
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Result;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Structural;
using DalraVan.Serialization;
using DalraVan.Serialization.Errors;
using DalraVan.Util.SimpleJson;
using ModelComparer.ModelComparison;
using Xunit;

namespace Pangolin.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// A fresh Guid in each name keeps parallel tests from colliding on one file. Every test
        /// deletes its file once loading is done.
        /// </summary>
        private static string TempFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elrofen");

        /// <summary>
        /// Every test line lies in the z = 0 plane, so the polygons below are flat.
        /// </summary>
        private static Line L(double x1, double y1, double x2, double y2) => new Line(new Point3D(x1, y1, 0), new Point3D(x2, y2, 0));

        /// <summary>
        /// The four edges run corner to corner, (a,a) to (b,a) to (b,b) to (a,b) and back to (a,a),
        /// so each edge ends where the next one starts and the loop is closed. For example,
        /// Square(0, 2000) is a 2000 by 2000 outline with its corner at the origin.
        /// </summary>
        private static Polygon Square(double a, double b, POLYGON_type type = POLYGON_type.normal) =>
            new Polygon(new IEdge[] { L(a, a, b, a), L(b, a, b, b), L(b, b, a, b), L(a, b, a, a) }, type);

        /// <summary>
        /// Makes an object that is built only through its deserialization proxy. It gives the proxy
        /// a fresh InstanceGuid, then has the proxy's Deserialize build the object, with errors
        /// routed to a SpecificErrorHandler wrapped around a BasicErrorHandler.
        /// </summary>
        private static T Build<T>(ModelObject.CSModelObjectProxy<T> proxy) where T : ModelObject
        {
            proxy.InstanceGuid = Guid.NewGuid();
            return proxy.Deserialize(new SpecificErrorHandler(proxy, null, new BasicErrorHandler()));
        }

        /// <summary>
        /// One of each object the file has to carry, with the beam and its result.
        /// </summary>
        private static (NorroRexModel Model, Beam Beam) BuildModel()
        {
            var layer = new Layer("Frames", true, false, false);
            var steel = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 340, 40, 80);
            var concrete = new Concrete { Name = "C30/37", GammacE = 1.5 };
            var section = Build(new Section.DeserializationProxy { Name = "IPE200", SecType = SectionType.Steel_Standard, Material = steel });
            var line = new Line(new Point3D(0, 0, 0), new Point3D(6000, 0, 0)) { Layer = layer };
            var arc = new Arc(1000, 0, Math.PI / 2, Plane.GlobalXY, false);
            // The slab is the 2000 square with one 500 to 1000 square marked as a hole. After
            // loading, the test expects the hole's type to survive and the outer loop to have 4
            // edges.
            var slab = new Polygon(Square(0, 2000).Edges, new[] { Square(500, 1000, POLYGON_type.hole) }, Guid.Empty);
            // The start release is all zeros and the end release all ones. The bow imperfection of
            // 0.5 is read back as BowImperfectionY.
            var beam = new Beam(line, section, new Release("Hinge", 0, 0, 0, 0, 0, 0, 0), new Release("Rigid", 1, 1, 1, 1, 1, 1, 1), "B1", bowImperfectionY: 0.5);
            var plate = new Plate(slab, concrete, 200, 500, "P1");
            var support = new Support("Fixed", eSupportType.SupportPoint, 1e10, 1e10, 1e10, 1e10, 1e10, 1e10, 0);
            var supportPoint = new SupportPoint("S1", beam, line, new Point3D(0, 0, 0), support, Plane.GlobalXY, eEccType.EccType_C, 0, 0, eDirectionType.Global);
            var loadCase = new LoadCase(new LoadGroupData.Permanent("G"), name: "Dead") { ResultSettings = new ResultSettings { PlateStresses = false } };
            var combination = new LoadCombination("ULS1");
            // The constructor result is not kept. The 1.35 factor comes back after loading as the
            // Modifier of the combination's only item.
            new LoadCombItem(combination, loadCase, 1.35);
            // The load sits on the line's own end node. After loading it must point at the very
            // same node object as the loaded line, not at an equal copy.
            var nodeLoad = new NodeLoad(loadCase, beam, line.EndNode, line, z: -10);
            var lineLoad = new LineLoad(loadCase, beam, line, z1: -2, z2: -3);
            var surfaceLoad = new UniformSurfaceLoad(plate, loadCase, z: -5);
            // The float values 0 and -1.5 are compared element by element after loading.
            var displacement = Build(new DisplacementResult.DeserializationProxy { Z = { 0f, -1.5f } });
            var combResult = Build(new LoadCombinationResult.DeserializationProxy { LoadCombination = combination, FirstOrderDispl = displacement });
            var beamResult = Build(new BeamResult.DeserializationProxy { Beam = beam, Params = { 0, 1 }, LoadCombinationResults = { combResult } });
            // The item is reached only through the combination it own-references, as the plug-in builds it.
            var model = new NorroRexModel(new ModelObject[] { arc, beam, plate, supportPoint, combination, nodeLoad, lineLoad, surfaceLoad, beamResult, new DalraVan.ModelObjects.Sections.RCMacro.RectangularLegacy(400, 200) { Section = section } });
            return (model, beam);
        }

        /// <summary>
        /// Single throws on zero matches or on more than one, so each lookup also asserts that the
        /// loaded model holds exactly one object of that type.
        /// </summary>
        private static T Single<T>(NorroRexModel model) where T : IModelObject => model.GetObjectList<T>().Single();

        [Fact]
        public void SavedModelLoadsBackWithItsObjectsValuesAndReferences()
        {
            var (model, beam) = BuildModel();
            var path = TempFile();
            ElrofenIOHandler.Save(model, path);

            var loaded = ElrofenIOHandler.LoadImportFile(path, out var errors, out _, out _);
            File.Delete(path);

            // The load must finish without recording any error, not just without throwing.
            Assert.Empty(errors.Errors);
            var b = Single<Beam>(loaded);
            Assert.Equal(beam.InstanceGuid, b.InstanceGuid);
            Assert.Equal(("B1", 0.5), (b.Name, b.BowImperfectionY));
            Assert.Equal(beam.Section.InstanceGuid, b.Section.InstanceGuid);
            Assert.Equal(235, ((Steel)b.Section.Material).Fy1);
            var line = (Line)b.Edge;
            Assert.Equal(("Frames", 6000.0), (((Layer)line.Layer).Name, line.EndNode.X));
            // Assert.Same checks identity: shared references must be resolved to one instance on
            // load, not duplicated.
            Assert.Same(line.EndNode, Single<NodeLoad>(loaded).Point);
            Assert.Equal(-10, Single<NodeLoad>(loaded).Z);
            Assert.Equal((-2.0, -3.0), (Single<LineLoad>(loaded).Z1, Single<LineLoad>(loaded).Z2));
            Assert.Same(b, Single<LineLoad>(loaded).StructuralObject);
            // The arc was built with false as its last argument and reads back as eBool.FALSE.
            Assert.Equal(eBool.FALSE, Single<Arc>(loaded).Clockwise);
            var plate = Single<Plate>(loaded);
            Assert.Equal((200.0, "C30/37", 1.5), (plate.Thickness, ((Concrete)plate.Material).Name, ((Concrete)plate.Material).GammacE));
            Assert.Equal(POLYGON_type.hole, plate.Polygon.Holes.Single().PolygonType);
            Assert.Equal(4, plate.Polygon.Edges.Count);
            Assert.Same(plate, Single<UniformSurfaceLoad>(loaded).LoadBearingObject);
            Assert.Equal(-5, Single<UniformSurfaceLoad>(loaded).Z);
            Assert.Equal("Fixed", Single<SupportPoint>(loaded).Support.Name);
            var loadCase = Single<LoadCase>(loaded);
            // A Permanent load group reads back with the load group type LGType_EN_P.
            Assert.Equal(("Dead", eLoadGroupType.LGType_EN_P), (loadCase.Name, ((LoadGroupData.Permanent)loadCase.LoadGroup).LoadGroupType));
            Assert.False(loadCase.ResultSettings.PlateStresses);
            var item = Single<LoadCombination>(loaded).LoadCombItems.Single();
            Assert.Equal(("ULS1", 1.35), (item.LoadCombination.Name, item.Modifier));
            Assert.Same(loadCase, item.LoadCase);
            var result = Single<BeamResult>(loaded);
            Assert.Same(b, result.Beam);
            Assert.Same(item.LoadCombination, result.LoadCombinationResults.Single().LoadCombination);
            Assert.Equal(new[] { 0f, -1.5f }, result.LoadCombinationResults.Single().FirstOrderDisplacement.Z);
            // The RectangularLegacy macro is reachable only as an owned-by back-reference holder
            // of the loaded section. Its height of 400 is the first constructor argument.
            Assert.Equal(400, Assert.IsType<DalraVan.ModelObjects.Sections.RCMacro.RectangularLegacy>(b.Section.GetBackRefHoldersWhere<NorroRex.ModelObjects.Sections.SectionMacro>(eReferenceType.eOwnedBy).Single()).Height);
        }

        [Fact]
        public void MetadataAndLogsWrittenBySaveAreReadBack()
        {
            var path = TempFile();
            var metadata = new Metadata(new Source("Pangolin", "1.0"), new Converter("Test", "2.0"));
            // The logs are passed as a JSON array string and must come back verbatim.
            ElrofenIOHandler.Save(BuildModel().Model, path, logs: "[\"saved\"]", metadata: metadata);

            ElrofenIOHandler.LoadImportFile(path, out _, out var logs, out var loadedMetadata);
            // This reads only the metadata from the same file. The equality checks below rely on
            // Metadata's Equals.
            ElrofenIOHandler.LoadImportMetadata(path, out var onlyMetadata);
            File.Delete(path);

            Assert.Equal("[\"saved\"]", logs);
            Assert.Equal(metadata, loadedMetadata);
            Assert.Equal(metadata, onlyMetadata);
        }

        [Fact]
        public void DiffReportsTheChangedAttributeAndDeepValueCopyGivesNewGuids()
        {
            var steel = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 340, 40, 80);
            // The two steels differ only in Fy1 (235 against 275) and share one InstanceGuid. The
            // diff pairs objects by that guid, so exactly one attribute difference is expected.
            var other = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 275, 215, 360, 340, 40, 80) { InstanceGuid = steel.InstanceGuid };

            var diff = steel.Diff(other)[steel.InstanceGuid].Diffs;
            Assert.Equal("STEEL_Fy1", diff.Single().A.Desc.AttrName);

            var beam = BuildModel().Beam;
            // A deep value copy must give the beam and its section new guids while keeping the
            // name, section name and end node X of 6000.
            var copy = beam.DeepValueCopy();
            Assert.NotEqual(beam.InstanceGuid, copy.InstanceGuid);
            Assert.NotEqual(beam.Section.InstanceGuid, copy.Section.InstanceGuid);
            Assert.Equal((beam.Name, beam.Section.Name, ((Line)beam.Edge).EndNode.X), (copy.Name, copy.Section.Name, ((Line)copy.Edge).EndNode.X));
        }

        [Fact]
        public void NewerSchemaVersionOrAFileWithoutArchiveIsRefused()
        {
            // A saved file whose schema.json entry claims the next major version: header, then the zip rewritten in place.
            var path = TempFile();
            ElrofenIOHandler.Save(BuildModel().Model, path);
            var bytes = File.ReadAllBytes(path);
            // A saved file is the header text followed by the zip archive. The header's byte
            // length comes from the format's own encoding, so the archive starts at that offset.
            var headerSize = ElroFenFile.Encoding.GetByteCount(ElroFenFile.ElroFenHeader);
            var zip = new MemoryStream();
            zip.Write(bytes, headerSize, bytes.Length - headerSize);
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Update, true))
            {
                var entry = archive.GetEntry(ElroFenFile.SCHEMAFILE);
                JSONNode json;
                using (var reader = new StreamReader(entry.Open(), ElroFenFile.Encoding)) json = JSONNode.Parse(reader.ReadToEnd());
                // The major version is set one above the current one, so the loader sees data
                // newer than itself.
                json["ELROFEN_Source"]["Version"]["Major"] = ElroFenVersion.Current.Major + 1;
                // Deleting the entry and creating it again avoids leftover bytes from the old
                // content if the new JSON text is shorter.
                entry.Delete();
                using (var writer = new StreamWriter(archive.CreateEntry(ElroFenFile.SCHEMAFILE).Open(), ElroFenFile.Encoding)) writer.Write(json.ToString());
            }
            File.WriteAllBytes(path, bytes.Take(headerSize).Concat(zip.ToArray()).ToArray());

            // Loading must throw, and the message must name the data's major version. With a
            // current major of 1, for example, it must contain "Major version of the data: 2".
            var newer = Assert.Throws<ApplicationException>(() => ElrofenIOHandler.LoadImportFile(path));
            Assert.Contains("Major version of the data: " + (ElroFenVersion.Current.Major + 1), newer.Message);

            // This text has no zip archive after it, and loading it must throw
            // InvalidDataException.
            File.WriteAllText(path, "ElroFen but no archive follows");
            Assert.Throws<InvalidDataException>(() => ElrofenIOHandler.LoadImportFile(path));
            File.Delete(path);
        }

        [Fact]
        public void ComparerFindsTheBeamChangedBetweenTwoSavedFiles()
        {
            var (model, beam) = BuildModel();
            var pathA = TempFile();
            var pathB = TempFile();
            // Both files come from one model instance, so every object keeps its guid. Only the
            // beam's bow imperfection differs between them.
            ElrofenIOHandler.Save(model, pathA);
            beam.BowImperfectionY = 2;
            ElrofenIOHandler.Save(model, pathB);

            var result = new NorroRexModelComparator.Builder().Build().Compare(pathA, pathB);
            File.Delete(pathA);
            File.Delete(pathB);

            // The beam must show up among the changed objects, while its untouched section stays
            // among the unchanged ones.
            Assert.True(result.ChangedA.ContainsGuid(beam.InstanceGuid));
            Assert.True(result.Unchanged.ContainsGuid(beam.Section.InstanceGuid));
        }
    }
}
