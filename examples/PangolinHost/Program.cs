// Example host: does Grasshopper's part for the Pangolin plug-in. It loads Pangolin.gha through the component server,
// prints the library and the components it registers, builds one small definition (a line from two points on a
// layer, gathered into a model), solves it and prints the outputs and runtime messages.
using System.IO;
using DalraVan.ModelObjects.General;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace PangolinHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var server = Instances.ComponentServer;
            var gha = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pangolin.gha"));
            if (!server.LoadExternalFile(gha))
            {
                Console.WriteLine("The plug-in aborted its loading: " + gha);
                return 1;
            }
            var library = server.Libraries.Single(l => l.Location == gha);
            Console.WriteLine($"{library.Name} {library.Version}: {library.Description} ({library.Location})");
            var proxies = server.ObjectProxies.Where(p => p.Exposure != GH_Exposure.hidden).OrderBy(p => p.SubCategory).ThenBy(p => p.Name).ToList();
            Console.WriteLine($"{proxies.Count} components and parameters:");
            foreach (var proxy in proxies)
                Console.WriteLine($"  {proxy.Category} / {proxy.SubCategory}: {proxy.Name} ({proxy.NickName})");

            // The definition: a layer and a line from two points wired into the line component, the line into the model.
            var document = new GH_Document();
            var layer = Add(document, "CSLayerComponent");
            var line = Add(document, "CSLineFromLineComponent");
            var model = Add(document, "NorroRexModelComponent");
            Set<GH_String>(layer, 0, "Frames");
            Set<GH_Line>(line, 1, new Line(new Point3d(0, 0, 0), new Point3d(6000, 0, 3000)));
            Set<GH_String>(model, 1, "Example");
            line.Params.Input[0].AddSource(layer.Params.Output[0]);
            model.Params.Input[0].AddSource(line.Params.Output[0]);
            document.NewSolution(true);

            Console.WriteLine("Solved definition:");
            foreach (var component in new[] { layer, line, model })
            {
                Console.WriteLine($"  {component.Name}:");
                foreach (var output in component.Params.Output)
                    foreach (var goo in output.VolatileData.AllData(true))
                    {
                        Console.WriteLine($"    {output.Name} = {goo}");
                        if (goo.ScriptVariable() is NorroRexModel gathered)
                            foreach (var obj in gathered.AsList) Console.WriteLine($"      {obj.GetType().Name}: {obj}");
                    }
                foreach (var level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark })
                    foreach (var message in component.RuntimeMessages(level))
                        Console.WriteLine($"    {level}: {message}");
            }
            return 0;
        }

        /// <summary>Creates a component of the plug-in by its type name, as the canvas does from the toolbar.</summary>
        private static GH_Component Add(GH_Document document, string typeName)
        {
            var component = (GH_Component)Instances.ComponentServer.ObjectProxies.Single(p => p.Type.Name == typeName).CreateInstance();
            document.AddObject(component, false);
            return component;
        }

        /// <summary>Sets the value typed into an input (its persistent data).</summary>
        private static void Set<TGoo>(GH_Component component, int input, object value) where TGoo : class, IGH_Goo =>
            ((GH_PersistentParam<TGoo>)component.Params.Input[input]).SetPersistentData(value);
    }
}
