using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Pangolin.Tests
{
    /// <summary>
    /// Does the host's part for the plug-in tests: loads Pangolin.gha through the component server as Grasshopper does,
    /// places components in a document, sets or wires their inputs, solves and reads outputs and messages.
    /// The runtime finds the plug-in (a .gha) only once the server has loaded it, so <see cref="LoadPluginFirst"/> calls
    /// <see cref="Load"/> before any test runs.
    /// </summary>
    public static class PluginHost
    {
        /// <summary>The plug-in's entry in the component server's libraries.</summary>
        public static GH_AssemblyInfo Library { get; }

        static PluginHost()
        {
            // The build folder, where Pangolin.gha is copied.
            Instances.ComponentServer.LoadExternalFile(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Pangolin.gha"));
            Library = Instances.ComponentServer.Libraries.Single(l => l.Name == "Pangolin");
        }

        public static void Load() { }

        /// <summary>Creates an object of type T through the component server and places it in the document (a new one if none is given).</summary>
        public static T Add<T>(GH_Document document = null) where T : IGH_DocumentObject
        {
            var obj = Instances.ComponentServer.EmitObject<T>();
            (document ?? new GH_Document()).AddObject(obj, false);
            return obj;
        }

        /// <summary>Sets what the user types into an input (its persistent data); values are converted by the input's goo type.</summary>
        public static T Set<T>(this T component, int input, params object[] values) where T : GH_Component
        {
            var param = component.Params.Input[input];
            param.GetType().GetMethod("SetPersistentData", new[] { typeof(IEnumerable) }).Invoke(param, new object[] { values });
            return component;
        }

        /// <summary>Wires an output of one component into an input of another (both in the same document).</summary>
        public static void Wire(this GH_Component from, int output, GH_Component to, int input) =>
            to.Params.Input[input].AddSource(from.Params.Output[output]);

        /// <summary>Solves the component's whole document, upstream objects first.</summary>
        public static T Solve<T>(this T component) where T : GH_Component
        {
            component.OnPingDocument().NewSolution(true);
            return component;
        }

        /// <summary>Saves the component into an archive (as a document is saved) and reads it into a new instance; editSaved, if
        /// given, changes the saved text first.</summary>
        public static T SaveAndReload<T>(this T component, Func<string, string> editSaved = null) where T : GH_Component
        {
            var archive = new GH_Archive();
            archive.AppendObject(component, "Component");
            var reloaded = new GH_Archive();
            var saved = archive.Serialize_Xml();
            reloaded.Deserialize_Xml(editSaved?.Invoke(saved) ?? saved);
            var copy = Add<T>();
            Xunit.Assert.True(reloaded.ExtractObject(copy, "Component"));
            return copy;
        }

        /// <summary>The values of an output (each goo's ScriptVariable) as T.</summary>
        public static List<T> Out<T>(this GH_Component component, int output = 0) =>
            component.Params.Output[output].VolatileData.AllData(true).Select(goo => (T)goo.ScriptVariable()).ToList();
    }
}
