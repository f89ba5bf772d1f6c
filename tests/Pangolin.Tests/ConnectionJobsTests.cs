/*
 * Exercises the Grasshopper components that exchange models with a separate server process over
 * named pipes. A class fixture starts one server per test class under mono and waits for its start
 * line. Because that one server is shared, tests clear its model with DeleteAll wherever they
 * count objects. ConnectionHandler.PipeName and IOController.Modify are static, so the constructor
 * resets both before each test, and every pipe call must come after PipeName is pointed at the
 * right server. Components are driven by setting inputs, clicking their context menu or model
 * button, then reading output data and runtime messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalraVan.Connection;
using DalraVan.Constants;
using DalraVan.CsMath;
using DalraVan.IO;
using DalraVan.ModelObjects.General;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Material;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.ModelObjects.Structural;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using NorroRex.ModelObjects.Sections;
using Pangolin.Components;
using Pangolin.Components.General;
using Pangolin.Components.Structural;
using Pangolin.DataTypes.General;
using Pangolin.Util;
using Xunit;

namespace Pangolin.Tests
{
    /// <summary>
    /// Runs the NorroRex application stand-in on a pipe of its own for the tests of this class, and stops it with EXIT.
    /// </summary>
    public sealed class NorroRexServerFixture : IDisposable
    {
        /// <summary>
        /// The model file defaults to this name plus ".elrofen", so the model picker lists the
        /// default server under its pipe name, and tests choose it by that text.
        /// </summary>
        public readonly string Pipe;
        public readonly string ModelFile;
        /// <summary>
        /// Holds stdout and stderr lines as they arrive on the process's event threads, so every
        /// read and write takes a lock on it.
        /// </summary>
        private readonly List<string> log = new List<string>();
        private readonly Process server;

        /// <summary>
        /// xUnit builds class fixtures through this parameterless constructor; the empty name gives
        /// the base pipe name.
        /// </summary>
        public NorroRexServerFixture() : this("") { }

        /// <summary>A second NorroRex, with a model of its own (in the temp folder, named by its pipe, unless given).</summary>
        internal NorroRexServerFixture(string name, string modelFile = null)
        {
            // The process id keeps pipes of concurrent test processes apart, e.g. name "Other" in
            // process 1234 gives "PangolinTestsOtherNorroRex1234".
            Pipe = "PangolinTests" + name + "NorroRex" + Process.GetCurrentProcess().Id;
            ModelFile = modelFile ?? Path.Combine(Path.GetTempPath(), Pipe + ".elrofen");
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorroRexServer.exe");
            // Shell execution must be off for the output to be redirected, and redirection is what
            // lets Logged wait for the server's lines.
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{ModelFile}\" {Pipe}") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // A null Data marks the end of the stream and is not logged.
            server.OutputDataReceived += (_, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            server.ErrorDataReceived += (_, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // The fixture fails at construction unless the start line shows up within Logged's
            // wait, and the failure message carries every line logged so far.
            Assert.True(Logged("Serving pipe " + Pipe), "the server did not start: " + string.Join("\n", log));
        }

        /// <summary>Waits up to 10 s for the server to print the line (it prints each command it has answered).</summary>
        public bool Logged(string line)
        {
            // 100 checks with a 100 ms sleep after each failed one. Matching is by prefix against
            // every line seen so far, and lines are never cleared, so a line answered in an
            // earlier test of the class also satisfies a later check.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                lock (log) if (log.Any(l => l.StartsWith(line))) return true;
            return false;
        }

        public void Dispose()
        {
            // Another test may have left the static pipe on another server, so it is set to this
            // one before the close request.
            ConnectionHandler.PipeName = Pipe;
            ConnectionHandler.CloseNorroRex(TimeSpan.FromSeconds(10));
            // If the server has not exited after 10 s it is killed, and the file named after the
            // pipe in the temp folder, which a killed server leaves behind, is removed.
            if (!server.WaitForExit(10000))
            {
                server.Kill();
                File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + Pipe));
            }
            // Deleted whether the path was defaulted or passed in by the caller.
            File.Delete(ModelFile);
        }
    }

    public class ConnectionJobsTests : IClassFixture<NorroRexServerFixture>
    {
        private readonly NorroRexServerFixture server;

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test and undoes
        /// static settings a previous test may have changed.
        /// </summary>
        public ConnectionJobsTests(NorroRexServerFixture server)
        {
            PluginHost.Load();
            this.server = server;
            // Tests that switch to another server's pipe leave it there, so each test starts back
            // on this class's server.
            ConnectionHandler.PipeName = server.Pipe;
            ModifyOn();
        }

        /// <summary>Modify mode is static: each test starts in it (a method of its own, so it is compiled after Load).</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ModifyOn() => IOController.Modify = true;

        /// <summary>
        /// A fresh GUID per call keeps files of different tests apart; the extension is appended as
        /// given, e.g. ".txt".
        /// </summary>
        private static string TempPath(string extension = "") => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        /// <summary>Beams side by side on one hot-rolled I section, each on its line with a support point at its start.</summary>
        private static NorroRexModel BeamModel(string name, int beams = 1)
        {
            var steel = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 340, 40, 80);
            var section = SectionBuilder.BuildSectionByMacro(new RolledIorH(300, 150, 7, 10, 15), steel, "I 300", eShapingMethod.ShapingMethod_HotRolled, out _);
            var support = new Support("Fixed", eSupportType.SupportPoint, 1e10, 1e10, 1e10, 1e10, 1e10, 1e10, 0);
            var model = new NorroRexModel();
            for (int i = 0; i < beams; i++)
            {
                // Beam i runs 6000 along X at y = 1000·i, so beams = 2 gives lines at y = 0 and y
                // = 1000. All beams share the given name.
                var line = new Line(new Point3D(0, 1000 * i, 0), new Point3D(6000, 1000 * i, 0));
                var beam = new Beam(line, section, new Release("Hinge", 0, 0, 0, 0, 0, 0, 0), new Release("Hinge", 0, 0, 0, 0, 0, 0, 0), name);
                model.Add(beam);
                // Support points are named "S0", "S1"… and sit at the start node of their beam's
                // line.
                model.Add(new SupportPoint("S" + i, beam, line, line.StartNode.Value, support, Plane.GlobalXY, eEccType.EccType_C, 0, 0, eDirectionType.Global));
            }
            return model;
        }

        /// <summary>What the open NorroRex model (or the one on the pipe given) holds now.</summary>
        private NorroRexModel Held(string pipe = null)
        {
            // The pipe stays set after the call, so later pipe calls go to the same server.
            ConnectionHandler.PipeName = pipe ?? server.Pipe;
            return ConnectionHandler.GetObjsByType(timeout: TimeSpan.FromSeconds(10));
        }

        /// <summary>Clicks the context menu item with this text, as the canvas does on a right click.</summary>
        private static ToolStripMenuItem Click(IGH_DocumentObject obj, string text)
        {
            // A new menu is filled on each call. First throws when no item has the text, which
            // fails the test. The item is returned so the caller can read Checked after the click.
            var menu = new ContextMenuStrip();
            obj.AppendMenuItems(menu);
            var item = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == text);
            item.PerformClick();
            return item;
        }

        /// <summary>
        /// Left-clicks the component's model button (the bottom strip of its box) and picks the model from the menu it opens.
        /// </summary>
        private static void ChooseModel(GH_Component component, string model)
        {
            var attributes = component.Attributes;
            // Layout is computed first so Bounds holds the current box before the click point is
            // derived from it.
            attributes.PerformLayout();
            var bounds = attributes.Bounds;
            attributes.RespondToMouseDown(new GH_Canvas(), new GH_CanvasMouseEvent(MouseButtons.Left, new PointF(bounds.X + bounds.Width / 2, bounds.Bottom - 11), Point.Empty));
            // The menu is a local of the attributes: find it among the tool strips the runtime keeps.
            var strips = (System.Collections.IList)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Takes the last visible menu in that list that holds the model's item, passing over
            // other menus that are still visible.
            var menu = strips.Cast<WeakReference>().Select(w => w.Target).OfType<ContextMenuStrip>()
                .Last(m => m.Visible && m.Items.OfType<ToolStripMenuItem>().Any(i => i.Text == model));
            menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == model).PerformClick();
            // Closed so it is no longer visible and cannot be matched by a later ChooseModel call.
            menu.Close();
        }

        /// <summary>
        /// Null items are skipped by AllData(true). The cast throws if an output item is not a
        /// GH_Goo&lt;T&gt;.
        /// </summary>
        private static List<T> Values<T>(GH_Component component, int output) =>
            component.Params.Output[output].VolatileData.AllData(true).Cast<GH_Goo<T>>().Select(g => g.Value).ToList();

        /// <summary>
        /// Sorted so that two lists of objects compare equal regardless of order.
        /// </summary>
        private static IEnumerable<Guid> Guids(IEnumerable<ModelObject> objects) => objects.Select(o => o.InstanceGuid).OrderBy(g => g);

        /// <summary>
        /// Errors only by default; an empty string means the component reported none.
        /// </summary>
        private static string Messages(GH_Component component, GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Error) =>
            string.Join("\n", component.RuntimeMessages(level));

        [Fact]
        public void ConnectionLiveSendsToChosenModelRunsAnalysisAndDesignAndReadsBackBeamsAndSupportPoints()
        {
            var model = BeamModel("B1", 2);
            var connection = PluginHost.Add<ConnectionComponent>();
            connection.Set(0, new NorroRexModelType(model)).Set(1, true).Set(2, true).Set(3, true);
            // Choosing the model is what makes the component send; the server's log then shows the
            // analysis and design runs.
            ChooseModel(connection, server.Pipe);

            Assert.Equal(server.Pipe, connection.ActiveModelName);
            Assert.True(server.Logged("ExecuteCSPI: ANALYSIS RUN") && server.Logged("ExecuteCSPI: DESIGN RUN"));
            // Both beams and support points come back, after the first send and after a second send of the same model.
            for (int send = 0; send < 2; send++, Click(connection, "Send to NorroRex."))
            {
                Assert.Equal("", Messages(connection));
                Assert.Equal(Guids(model.GetObjectList<Beam>()), Guids(Values<Beam>(connection, 0)));
                // Both beams carry "B1" because BeamModel gives every beam the same name.
                Assert.Equal(new[] { "B1", "B1" }, Values<Beam>(connection, 0).Select(b => b.Name));
                Assert.Equal(Guids(model.GetObjectList<SupportPoint>()), Guids(Values<SupportPoint>(connection, 1)));
            }

            // Read back from this NorroRex and sent on to another: every beam and support point arrives.
            using var other = new NorroRexServerFixture("Other");
            // A separate document, so the input component's output can be wired into a second
            // connection component.
            var doc = new GH_Document();
            var input = PluginHost.Add<CSLiveInputComponent>(doc).Set(1, true);
            var onward = PluginHost.Add<ConnectionComponent>(doc).Set(1, true);
            input.Wire(0, onward, 0);
            // The input's model is chosen first so the onward component has the read-back model on
            // its input when its own model is chosen.
            ChooseModel(input, server.Pipe);
            ChooseModel(onward, other.Pipe);
            Assert.Equal("", Messages(onward));
            // Held leaves the static pipe on the other server; the other fixture's Dispose sets it
            // to its own pipe in any case.
            var held = Held(other.Pipe);
            Assert.Equal(Guids(model.GetObjectList<Beam>()), Guids(held.GetObjectList<Beam>()));
            Assert.Equal(Guids(model.GetObjectList<SupportPoint>()), Guids(held.GetObjectList<SupportPoint>()));
        }

        [Fact]
        public void ConnectionSaveMenuWritesTheImportFileAtFilePath()
        {
            var model = BeamModel("B2");
            var path = TempPath();
            var connection = PluginHost.Add<ConnectionComponent>();
            // The path is given without extension; the saved file gets ".elrofen" appended, as
            // read back below.
            connection.Set(0, new NorroRexModelType(model)).Set(6, path).Solve();

            Click(connection, "Save ELROFEN import file.");

            Assert.Equal("", Messages(connection));
            var saved = ElrofenIOHandler.LoadImportFile(path + ".elrofen");
            Assert.Equal(model.GetObjectList<Beam>().Single().InstanceGuid, saved.GetObjectList<Beam>().Single().InstanceGuid);
            Assert.Single(saved.GetObjectList<SupportPoint>());
            File.Delete(path + ".elrofen");
        }

        [Fact]
        public void ConnectionExecutesTheDescriptFileWithTheVariablesOfTheDescriptComponent()
        {
            var script = TempPath(".txt");
            // An empty file is enough for the existence check to pass.
            File.WriteAllText(script, "");
            var doc = new GH_Document();
            // Spaces around "=" are dropped, and so are the "$" marks around a name and the quotes
            // around a value, giving a = 1 and b = x y.
            var descript = PluginHost.Add<CSDescriptComponent>(doc).Set(0, script).Set(1, "a = 1\n$b$ = \"x y\"");
            var connection = PluginHost.Add<ConnectionComponent>(doc).Set(0, new NorroRexModelType(BeamModel("B3"))).Set(8, true);
            descript.Wire(0, connection, 7);
            connection.Solve();

            var info = Assert.Single(Values<DescriptInfo>(descript, 0));
            Assert.Equal(script, info.FilePath.FullName);
            Assert.Equal(new Dictionary<string, string> { ["a"] = "1", ["b"] = "x y" }, info.PredefinedVariables);
            Assert.Equal("", Messages(connection));
            // The server logs the script path, the variable count and each name=value pair.
            Assert.True(server.Logged($"ExecuteDescriptFile: {script} 2 a=1 b=x y"));
            File.Delete(script);
        }

        [Fact]
        public void DescriptComponentWarnsOfBadVariableLinesAndKeepsTheGoodOnes()
        {
            // "a=1=2" has two equals signs and "b=$x" a lone "$" in its value; both lines are
            // dropped and only c = 3 is kept.
            var descript = PluginHost.Add<CSDescriptComponent>().Set(0, "run.txt").Set(1, "a=1=2\nb=$x\nc=3").Solve();

            Assert.Equal(new Dictionary<string, string> { ["c"] = "3" }, Assert.Single(Values<DescriptInfo>(descript, 0)).PredefinedVariables);
            var warnings = Messages(descript, GH_RuntimeMessageLevel.Warning);
            Assert.Contains("'a=1=2' has incorrect syntax", warnings);
            // The warning for the second line quotes only the bad value, not the whole line.
            Assert.Contains("'$x' has incorrect syntax!", warnings);
        }

        [Fact]
        public void ConnectionReportsNoChosenModelMissingDescriptFileAndTimeout()
        {
            // Live sending with no model chosen is refused with an error.
            var connection = PluginHost.Add<ConnectionComponent>().Set(0, new NorroRexModelType(BeamModel("B4"))).Set(1, true).Solve();
            Assert.Equal("Select an active Norrorex connection!", Messages(connection));

            // Live is off here; the Descript file points at a temp path that was never created.
            connection.Set(1, false).Set(7, new DescriptType(new DescriptInfo { FilePath = new FileInfo(TempPath(".txt")) })).Solve();
            Assert.Equal("Error: the given Descript file doesn't exist.", Messages(connection));

            // A NorroRex that takes connections but never answers.
            var silent = "PangolinTestsSilentNorroRex" + Process.GetCurrentProcess().Id;
            // This server stream accepts one instance and never reads or writes; it is disposed,
            // and the pipe closed, when the block ends.
            using (new System.IO.Pipes.NamedPipeServerStream(silent, System.IO.Pipes.PipeDirection.InOut, 1))
            {
                ConnectionHandler.PipeName = silent;
                // The Descript input is cleared so the send reaches the pipe rather than stopping
                // at the missing file.
                connection.Params.Input[7].RemoveAllSources();
                connection.Set(7).Set(4, 1.0).Solve();
                Click(connection, "Send to NorroRex.");
                // Only the start of the message is fixed.
                Assert.StartsWith("Connection time-out, make sure that NorroRex is running concurrently.", Messages(connection));
            }
        }

        [Fact]
        public void LiveInputReadsTheChosenObjectTypesFromTheChosenModel()
        {
            var model = BeamModel("B5");
            var group = new StructuralGroup("G5");
            var layer = new Layer("L5", true, false, false);
            // The class shares one server, so objects left by earlier tests are removed first.
            ConnectionHandler.DeleteAll();
            ConnectionHandler.SendObjectsToNorroRex(model.AsList.Append(group).Append(layer));
            // Only three object types are asked for, so the support point the model also holds
            // must not come back.
            var input = PluginHost.Add<CSLiveInputComponent>().Set(0, "Beam", "StructuralGroup", "Layer").Set(1, true);
            ChooseModel(input, server.Pipe);

            Assert.Equal("", Messages(input));
            var read = Assert.Single(Values<NorroRexModel>(input, 0));
            Assert.Equal(model.GetObjectList<Beam>().Single().InstanceGuid, read.GetObjectList<Beam>().Single().InstanceGuid);
            Assert.Equal(group.InstanceGuid, read.GetObjectList<StructuralGroup>().Single().InstanceGuid);
            // Contains rather than Single, because the layers read back are not limited to the one
            // sent.
            Assert.Contains(layer.InstanceGuid, Guids(read.GetObjectList<Layer>()));
            Assert.Empty(read.GetObjectList<SupportPoint>());
        }

        [Fact]
        public void ConnectionAndLiveInputKeepTheirModelWhenAnotherIsListedAndOnceReadBackFromADocument()
        {
            using var other = new NorroRexServerFixture("Other");
            // The picker asks each open pipe in turn; the model shown here is listed before the other one.
            var shown = ConnectionHandler.GetOpenPipeNames().First(n => n == server.Pipe || n == other.Pipe);
            var last = shown == server.Pipe ? other.Pipe : server.Pipe;
            // Both servers are cleared so the checks see only what this test sends.
            foreach (var pipe in new[] { shown, last }) { ConnectionHandler.PipeName = pipe; ConnectionHandler.DeleteAll(); }
            var connection = PluginHost.Add<ConnectionComponent>().Set(0, new NorroRexModelType(new NorroRexModel(new StructuralGroup("G7")))).Set(1, true);
            var input = PluginHost.Add<CSLiveInputComponent>().Set(0, "StructuralGroup").Set(1, true);
            ChooseModel(input, shown);
            ChooseModel(connection, shown);
            // Choosing the same model a second time must leave it chosen, which the empty other
            // model below confirms.
            ChooseModel(connection, shown);
            Click(connection, "Send to NorroRex.");
            Assert.Empty(Held(last).GetObjectList<StructuralGroup>());

            // As another component had picked the other model: the components read back from a document keep theirs.
            ConnectionHandler.PipeName = last;
            // The static pipe now points at the other server, as if another component had chosen
            // it.
            var sent = new StructuralGroup("G8");
            // SaveAndReload gives a copy read back from a document; it must send to the model it
            // saved, not to the current static pipe.
            var connectionCopy = connection.SaveAndReload().Set(0, new NorroRexModelType(new NorroRexModel(sent))).Set(1, true).Solve();
            Assert.Equal((shown, ""), (connectionCopy.ActiveModelName, Messages(connectionCopy)));
            Assert.Empty(Held(last).GetObjectList<StructuralGroup>());
            // The reloaded input reads the shown model, where the copy's new group arrived.
            var read = input.SaveAndReload().Set(0, "StructuralGroup").Set(1, true).Solve();
            Assert.Contains(sent.InstanceGuid, Guids(Assert.Single(Values<NorroRexModel>(read, 0)).GetObjectList<StructuralGroup>()));
        }

        [Fact]
        public void ConnectionAndLiveInputListModelsOfTheSameNameInTwoFolders()
        {
            // Two folders, each holding a model file named "Same.elrofen", so both models share
            // the name "Same".
            var folders = new[] { TempPath(), TempPath() };
            foreach (var folder in folders) Directory.CreateDirectory(folder);
            using (var first = new NorroRexServerFixture("SameA", Path.Combine(folders[0], "Same.elrofen")))
            using (var second = new NorroRexServerFixture("SameB", Path.Combine(folders[1], "Same.elrofen")))
            {
                // The model listed second is named by its path.
                var pipes = ConnectionHandler.GetOpenPipeNames().Where(n => n == first.Pipe || n == second.Pipe).ToList();
                // Order is again taken from the listing; the model listed second is picked by its
                // full path.
                var later = pipes[1] == first.Pipe ? first.ModelFile : second.ModelFile;
                var input = PluginHost.Add<CSLiveInputComponent>().Set(0, "StructuralGroup").Set(1, true);
                var group = new StructuralGroup("G9");
                var connection = PluginHost.Add<ConnectionComponent>().Set(0, new NorroRexModelType(new NorroRexModel(group))).Set(1, true);
                // "Same" picks the model listed first.
                ChooseModel(input, "Same");
                ChooseModel(connection, later);

                Assert.Equal(("", ""), (Messages(input), Messages(connection)));
                Assert.Contains(group.InstanceGuid, Guids(Held(pipes[1]).GetObjectList<StructuralGroup>()));
                Assert.Empty(Held(pipes[0]).GetObjectList<StructuralGroup>());
            }
            foreach (var folder in folders) Directory.Delete(folder, true);
        }

        [Fact]
        public void LiveInputWithoutChosenModelReportsIt()
        {
            var input = PluginHost.Add<CSLiveInputComponent>().Set(0, "Beam").Set(1, true).Solve();

            Assert.Equal("Select an active Norrorex connection!", Messages(input));
            // Nothing is output once the missing model is reported.
            Assert.Empty(input.Params.Output[0].VolatileData.AllData(true));
        }

        [Fact]
        public void SynchroniseTakesOwnedObjectsFromTheOpenModelAndTheSolutionEndSendsThemBack()
        {
            var component = PluginHost.Add<StructuralGroupComponent>().Set(0, "G6").Solve();
            var held = new StructuralGroup("old name");
            ConnectionHandler.DeleteAll();
            // The owner GUID is the component's own, so the synchronise step treats this group as
            // owned by it.
            ConnectionHandler.SendObjectsToNorroRex(new[] { held }, defaultOwnerGuid: component.InstanceGuid);

            Click(component, "Synchronise owned objects with currently open NorroRex model.");
            var group = Assert.Single(Values<StructuralGroup>(component, 0));
            // The component takes over the held group's GUID but keeps its own name, "G6".
            Assert.Equal((held.InstanceGuid, "G6"), (group.InstanceGuid, group.Name));

            // With the document's live connection on, the solution end sends the component's
            // objects to the server.
            IOController.GetInstance(component.OnPingDocument()).liveConnection = true;
            component.Solve();
            // Single: the held group was replaced under its GUID, not added beside it.
            var sent = Assert.Single(Held().GetObjectList<StructuralGroup>());
            Assert.Equal((held.InstanceGuid, "G6", component.InstanceGuid), (sent.InstanceGuid, sent.Name, sent.OwnerGuid));
        }

        [Fact]
        public void LiveSendDeletesWhatItSentBeforeAndAfterTheModifyToggleReplacesTheWholeModel()
        {
            var foreign = new StructuralGroup("foreign");
            ConnectionHandler.DeleteAll();
            // Sent with no owner, so no component treats this group as its own.
            ConnectionHandler.SendObjectsToNorroRex(new[] { foreign });
            var doc = new GH_Document();
            var groups = PluginHost.Add<StructuralGroupComponent>(doc).Set(0, "A", "B");
            var model = PluginHost.Add<NorroRexModelComponent>(doc).Set(1, "M");
            var connection = PluginHost.Add<ConnectionComponent>(doc).Set(1, true);
            groups.Wire(0, model, 0);
            model.Wire(0, connection, 0);
            ChooseModel(connection, server.Pipe);
            // The component first sent "A" and "B"; now only "A" is given, so "B" is deleted while
            // the foreign group stays.
            groups.Set(0, "A").Solve();
            Assert.Equal(new[] { "A", "foreign" }, Held().GetObjectList<StructuralGroup>().Select(g => g.Name).OrderBy(n => n));

            try
            {
                // Clicking the toggle checks the item and turns the static Modify off.
                Assert.True(Click(connection, "Toggle modify mode (only overwrite attributes where possible)").Checked);
                Assert.False(IOController.Modify);
                connection.Solve();
                // With Modify off the whole model is replaced, so the foreign group is gone.
                Assert.Equal("A", Held().GetObjectList<StructuralGroup>().Single().Name);
            }
            finally
            {
                // Restored even when an assert fails, since Modify is static and shared with later
                // tests.
                ModifyOn();
            }
        }
    }
}
