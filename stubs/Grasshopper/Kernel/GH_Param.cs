// Stands in for Grasshopper.dll (Grasshopper.Kernel): parameters. A parameter holds a data tree; it collects it from
// its sources (converting each item to its own goo type) or from its persistent data, and hands it to its recipients.
using System.Collections;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public interface IGH_Param : IGH_ActiveObject
	{
		GH_ParamAccess Access { get; set; }
		bool Optional { get; set; }
		IList<IGH_Param> Sources { get; }
		IList<IGH_Param> Recipients { get; }
		Type Type { get; }
		string TypeName { get; }
		IGH_Structure VolatileData { get; }
		int VolatileDataCount { get; }
		void AddSource(IGH_Param source);
		void RemoveSource(IGH_Param source);
		void RemoveAllSources();
	}

	/// <summary>What the component solver needs of any parameter, whatever its goo type.</summary>
	internal interface IParamData
	{
		IGH_Structure Data { get; }
		void Append(object data, GH_Path path);
		void ClearVolatile();
	}

	public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param, IParamData where T : class, IGH_Goo
	{
		private readonly List<IGH_Param> _sources = new();
		private readonly List<IGH_Param> _recipients = new();
		protected GH_Structure<T> m_data = new();

		protected GH_Param(string name, string nickname, string description, string category, string subcategory, GH_ParamAccess access)
			: base(name, nickname, description, category, subcategory)
		{
			Access = access;
		}

		public GH_ParamAccess Access { get; set; }
		public bool Optional { get; set; }
		public IList<IGH_Param> Sources => _sources;
		public IList<IGH_Param> Recipients => _recipients;
		public Type Type => typeof(T);
		public virtual string TypeName => typeof(T).Name;
		public GH_Structure<T> VolatileData => m_data;
		IGH_Structure IGH_Param.VolatileData => m_data;
		public int VolatileDataCount => m_data.DataCount;

		public override void CreateAttributes() => m_attributes = new GH_ParamAttributes(this);

		internal override IEnumerable<IGH_Param> DownstreamParams => new[] { this };

		#region Wires
		/// <summary>Wires source into this parameter (once) and tells the owning component's parameter server.</summary>
		public void AddSource(IGH_Param source)
		{
			if (source == null || _sources.Contains(source)) return;
			_sources.Add(source);
			source.Recipients.Add(this);
			ExpireSolutionTopLevel(false);
			(m_owner as GH_Component)?.Params.OnParameterSourcesChanged(this);
		}

		public void RemoveSource(IGH_Param source)
		{
			if (!_sources.Remove(source)) return;
			source.Recipients.Remove(this);
			ExpireSolutionTopLevel(false);
			(m_owner as GH_Component)?.Params.OnParameterSourcesChanged(this);
		}

		public void RemoveAllSources()
		{
			foreach (var source in _sources.ToList()) RemoveSource(source);
		}
		#endregion

		#region Data
		public override void ClearData()
		{
			base.ClearData();
			m_data.Clear();
		}

		/// <summary>Output parameters of a component get their data from the component; all others collect it.</summary>
		public override void CollectData()
		{
			if (m_owner is GH_Component component && component.Params.Output.Contains(this)) return;
			m_data.Clear();
			if (_sources.Count > 0)
			{
				foreach (var source in _sources)
					foreach (var path in source.VolatileData.Paths)
						foreach (var item in source.VolatileData.get_Branch(path))
							AppendItem(item, path);
			}
			else
			{
				CollectLocalData();
			}
			OnVolatileDataCollected();
		}

		/// <summary>Fills the data of a parameter without sources (persistent data, list values...).</summary>
		internal virtual void CollectLocalData() { }

		protected virtual void OnVolatileDataCollected() { }

		public override void ComputeData() { }

		/// <summary>Turns any datum into this parameter's goo type: T as it is, else a new T that casts from it, else the
		/// datum's own cast to T. A failure leaves an error message on the parameter and gives null.</summary>
		internal T ConvertToGoo(object data)
		{
			if (data == null) return null;
			if (data is T same) return same;
			var type = typeof(T);
			if (!type.IsAbstract && !type.IsInterface && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var target = (T)Activator.CreateInstance(type);
				if (target.CastFrom(data)) return target;
			}
			else if (GH_Convert.ToGoo(data) is T wrapped)
			{
				return wrapped;
			}
			if (data is IGH_Goo goo && goo.CastTo(out T cast) && cast != null) return cast;
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Data conversion failed from {(data as IGH_Goo)?.TypeName ?? data.GetType().Name} to {TypeName}");
			return null;
		}

		IGH_Structure IParamData.Data => m_data;
		private void AppendItem(object data, GH_Path path) => m_data.Append(ConvertToGoo(data), path);
		void IParamData.Append(object data, GH_Path path) => AppendItem(data, path);
		void IParamData.ClearVolatile() => m_data.Clear();
		#endregion

		#region Preview (nothing is drawn)
		public BoundingBox Preview_ComputeClippingBox()
		{
			var box = BoundingBox.Empty;
			foreach (var item in m_data.AllData(true).OfType<IGH_PreviewData>()) box.Union(item.ClippingBox);
			return box;
		}

		public void Preview_DrawWires(IGH_PreviewArgs args)
		{
			foreach (var item in m_data.AllData(true).OfType<IGH_PreviewData>())
				item.DrawViewportWires(new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour, args.DefaultCurveThickness));
		}

		public void Preview_DrawMeshes(IGH_PreviewArgs args)
		{
			foreach (var item in m_data.AllData(true).OfType<IGH_PreviewData>())
				item.DrawViewportMeshes(new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial, args.MeshingParameters));
		}
		#endregion
	}

	/// <summary>A parameter that keeps its own (persistent) data, used when nothing is wired into it.</summary>
	public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
	{
		private readonly GH_Structure<T> _persistent = new();

		protected GH_PersistentParam(string name, string nickname, string description, string category, string subcategory)
			: base(name, nickname, description, category, subcategory, GH_ParamAccess.item) { }

		public GH_Structure<T> PersistentData => _persistent;
		public int PersistentDataCount => _persistent.DataCount;

		internal override void CollectLocalData()
		{
			foreach (var path in _persistent.Paths)
				foreach (var item in _persistent.get_Branch(path))
					m_data.Append((T)item?.Duplicate(), path);
		}

		public void SetPersistentData(params object[] values) => SetPersistentData((IEnumerable)values);

		/// <summary>Replaces the persistent data by the given values; a single string counts as one value.</summary>
		public void SetPersistentData(IEnumerable list)
		{
			_persistent.Clear();
			var values = list is string text ? new object[] { text } : list.Cast<object>();
			foreach (var value in values) _persistent.Append(ConvertToGoo(value), new GH_Path(0));
		}

		public void Script_ClearPersistentData() => _persistent.Clear();

		protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
		protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;
		protected virtual bool Prompt_ManageCollection(GH_Structure<T> values) => false;

		/// <summary>Saves each persistent item with its goo type, so Read can rebuild it.</summary>
		public override bool Write(GH_IWriter writer)
		{
			base.Write(writer);
			var items = _persistent.FlattenData();
			var chunk = writer.CreateChunk("PersistentData", 0);
			chunk.SetInt32("Count", items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i] == null) continue;
				var itemChunk = chunk.CreateChunk("Item", i);
				itemChunk.SetString("TypeName", items[i].GetType().AssemblyQualifiedName);
				items[i].Write(itemChunk);
			}
			return true;
		}

		public override bool Read(GH_IReader reader)
		{
			base.Read(reader);
			var chunk = reader.FindChunk("PersistentData", 0);
			if (chunk == null) return true;
			int count = 0;
			chunk.TryGetInt32("Count", ref count);
			_persistent.Clear();
			for (int i = 0; i < count; i++)
			{
				var itemChunk = chunk.FindChunk("Item", i);
				string typeName = null;
				if (itemChunk == null || !itemChunk.TryGetString("TypeName", ref typeName) || Type.GetType(typeName) is not Type type)
				{
					_persistent.Append(null, new GH_Path(0));
					continue;
				}
				var item = (T)Activator.CreateInstance(type);
				item.Read(itemChunk);
				_persistent.Append(item, new GH_Path(0));
			}
			return true;
		}
	}
}
