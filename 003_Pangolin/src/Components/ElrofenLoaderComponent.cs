using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Pangolin.DataTypes.General;
using Pangolin.Properties;
using Pangolin.Resources.Strings.General;
using DalraVan.IO;
using System;
using System.IO;

namespace Pangolin.Components
{
    /// <summary>
    /// Loads a .elrofen model file, falling back to the default model installed next to the
    /// plug-in assembly.
    /// </summary>
    public class ElrofenLoaderComponent : CSInputComponent
    {
        public static Guid ComponentGuidStatic => new(ElrofenLoader.ComponentGuidStatic);

        protected override Bitmap Icon => Properties.Resources.ReadFromFileComponent;
        public override Guid ComponentGuid => ComponentGuidStatic;
        
        /// <summary>
        /// Resolved once per component instance from the installed plug-in location.
        /// </summary>
        private readonly string DefaultFilePath = GetDefaultReleasePath();
        
        public ElrofenLoaderComponent() 
            : base(
                ElrofenLoader.ElrofenLoaderComponent_Name, 
                ElrofenLoader.ElrofenLoaderComponent_NickName, 
                ElrofenLoader.ElrofenLoaderComponent_Description, 
                "Pangolin", 
                "08 | I/O")
        {
        }

        /// <summary>
        /// Returns the path where the default elrofen model is stored in the release
        /// </summary>
        /// <returns>The default elrofen model path</returns>
        /// <remarks>It is assumed that when a new version is released, it will be installed to the default 'Components' location</remarks>
        private static string GetDefaultReleasePath()
        {
            // the Assembly is loaded at the startup of GH, so we can search for plugins installed to the current GH install
            foreach (var plugin in Instances.ComponentServer.Libraries)
            {
                // GH_AssemblyInfo is an abstract class, the plugin is GrasshopperComponentsInfo
                if (plugin is not GrasshopperComponentsInfo componentsInfo) continue;

                // Only the first matching library entry is used; its assembly path is turned into
                // the default model path.
                return ChangeFile(componentsInfo.Location);
            }
            
            // With no matching library the default path is empty, which later fails validation and
            // produces the load error.
            return string.Empty;
        }
        
        /// <summary>
        /// Swaps the assembly file name for the model file name in the same folder, e.g.
        /// "C:\Lib\Pangolin.gha" becomes "C:\Lib\DefaultModel.elrofen"; a null path returns null.
        /// </summary>
        public static string? ChangeFile(string path)
        {
            return path?.Replace($"Pangolin.gha", @"DefaultModel.elrofen");
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
                pManager.AddTextParameter(ElrofenLoader.FilePath_Name, 
                ElrofenLoader.FilePath_NickName, 
                ElrofenLoader.FilePath_Description, 
                GH_ParamAccess.item, 
                DefaultFilePath);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string? filePath = null;

            // A missing input or a path that fails validation both fall back to the default model.
            if (!DA.GetData(0, ref filePath!) || !IsFilePathValid(filePath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"The given file path is invalid, therefore the default model at {DefaultFilePath} is loaded to access the default Norrorex model objects!");

                filePath = DefaultFilePath;
                // The default is validated too, since the installed file may be absent.
                if (!IsFilePathValid(filePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"The default model at {filePath} can not be loaded!");
                    return;
                }
            }

            var model = ElrofenIOHandler.LoadImportFile(filePath, out var errorLog, out _, out _);

            foreach (var error in errorLog.Errors)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error.ToString());
            }

            foreach (var warning in errorLog.Warnings)
            {
                // ObjError warnings are raised to errors; other warnings are not reported.
                if (warning is DalraVan.Serialization.Errors.ObjError)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, warning.ToString());
                }
            }

            // The model is output even when errors were logged, so partial results stay available.
            DA.SetData(0, new NorroRexModelType(model));
        }

        public bool IsFilePathValid(string? path)
        {
            if (path == null || !File.Exists(path))
            {
                return false;
            }

            var fileInfo = new FileInfo(path);
            // The extension check is case-sensitive, so ".ELROFEN" is rejected.
            return fileInfo.Extension.Equals(".elrofen");
        }
    }
}
