// Stands in for Grasshopper.dll (Grasshopper.Kernel): the component server that loads plug-in assemblies, their
// assembly info and priority classes, and creates components and parameters by type or ComponentGuid.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;

namespace Grasshopper.Kernel
{
	public abstract class GH_AssemblyInfo
	{
		public virtual string Name => Assembly?.GetName().Name;
		public virtual string Version => Assembly?.GetName().Version?.ToString();
		public virtual Bitmap Icon => null;
		public virtual string Description => string.Empty;
		public virtual Guid Id => Guid.Empty;
		public virtual string AuthorName => string.Empty;
		public virtual string AuthorContact => string.Empty;
		/// <summary>The file the assembly was loaded from.</summary>
		public string Location { get; internal set; }
		public Assembly Assembly { get; internal set; }
	}

	public abstract class GH_AssemblyPriority
	{
		public abstract GH_LoadingInstruction PriorityLoad();
	}

	/// <summary>A registered object type: what the server knows without keeping an instance.</summary>
	public class GH_ObjectProxy
	{
		internal GH_ObjectProxy(Type type, IGH_DocumentObject sample)
		{
			Type = type;
			Guid = sample.ComponentGuid;
			Name = sample.Name;
			NickName = sample.NickName;
			Category = sample.Category;
			SubCategory = sample.SubCategory;
			Exposure = sample.Exposure;
		}

		public Type Type { get; }
		public Guid Guid { get; }
		public string Name { get; }
		public string NickName { get; }
		public string Category { get; }
		public string SubCategory { get; }
		public GH_Exposure Exposure { get; }
		/// <summary>A new object of the type, with its canvas attributes created.</summary>
		public IGH_DocumentObject CreateInstance()
		{
			var obj = (IGH_DocumentObject)Activator.CreateInstance(Type);
			obj.CreateAttributes();
			return obj;
		}
	}

	public class GH_ComponentServer
	{
		private readonly List<GH_AssemblyInfo> _libraries = new();
		private readonly List<GH_ObjectProxy> _proxies = new();
		private readonly Dictionary<string, Bitmap> _categoryIcons = new();
		private readonly Dictionary<string, char> _categorySymbols = new();

		/// <summary>Lets assemblies that name a loaded plug-in (whose file is not a .dll) bind to it.</summary>
		public GH_ComponentServer()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (_, args) =>
				_libraries.Select(l => l.Assembly).FirstOrDefault(a => a.GetName().Name == new AssemblyName(args.Name).Name);
		}

		public ReadOnlyCollection<GH_AssemblyInfo> Libraries => _libraries.AsReadOnly();
		public ReadOnlyCollection<GH_ObjectProxy> ObjectProxies => _proxies.AsReadOnly();
		/// <summary>Messages of objects that could not be created while loading.</summary>
		public List<string> LoadingExceptions { get; } = new();

		public void AddCategoryIcon(string category, Bitmap icon) => _categoryIcons[category] = icon;
		public void AddCategorySymbolName(string category, char symbol) => _categorySymbols[category] = symbol;
		public Bitmap GetCategoryIcon(string category) => _categoryIcons.TryGetValue(category, out var icon) ? icon : null;
		public char GetCategorySymbolName(string category) => _categorySymbols.TryGetValue(category, out var symbol) ? symbol : '\0';

		/// <summary>Loads a plug-in file: runs each GH_AssemblyPriority (stopping at Abort), lists its GH_AssemblyInfo with
		/// the file's location, then registers every public object type that has a parameterless constructor.</summary>
		public bool LoadExternalFile(string path)
		{
			var fullPath = System.IO.Path.GetFullPath(path);
			var assembly = Assembly.LoadFrom(fullPath);
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types.Where(t => t != null).ToArray();
			}
			var creatable = types.Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null).ToList();

			foreach (var type in creatable.Where(typeof(GH_AssemblyPriority).IsAssignableFrom))
				if (((GH_AssemblyPriority)Activator.CreateInstance(type)).PriorityLoad() == GH_LoadingInstruction.Abort) return false;

			foreach (var type in creatable.Where(typeof(GH_AssemblyInfo).IsAssignableFrom))
			{
				var info = (GH_AssemblyInfo)Activator.CreateInstance(type);
				info.Location = fullPath;
				info.Assembly = assembly;
				_libraries.Add(info);
			}

			foreach (var type in creatable.Where(typeof(IGH_DocumentObject).IsAssignableFrom))
			{
				try
				{
					_proxies.Add(new GH_ObjectProxy(type, (IGH_DocumentObject)Activator.CreateInstance(type)));
				}
				catch (Exception e)
				{
					LoadingExceptions.Add(type.FullName + ": " + (e.InnerException ?? e).Message);
				}
			}
			return true;
		}

		public IGH_DocumentObject EmitObject(Guid id) => _proxies.FirstOrDefault(p => p.Guid == id)?.CreateInstance();

		public T EmitObject<T>() where T : IGH_DocumentObject => (T)(_proxies.FirstOrDefault(p => p.Type == typeof(T))?.CreateInstance() ?? Activator.CreateInstance(typeof(T)));
	}
}
