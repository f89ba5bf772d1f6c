// Stands in for Grasshopper.dll (Grasshopper.Kernel.GH_Component): a component registers its parameters, gathers the
// input data, runs SolveInstance once per item combination (longest list) and collects the outputs.
using System.Collections;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
	public interface IGH_Component : IGH_ActiveObject
	{
		GH_ComponentParamServer Params { get; }
		string Message { get; set; }
	}

	public interface IGH_DataAccess
	{
		int Iteration { get; }
		bool GetData<T>(int index, ref T destination);
		bool GetData<T>(string name, ref T destination);
		bool GetDataList<T>(int index, List<T> list);
		bool GetDataList<T>(string name, List<T> list);
		bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
		bool SetData(int paramIndex, object data);
		bool SetData(string paramName, object data);
		bool SetDataList(int paramIndex, IEnumerable data);
		bool SetDataList(string paramName, IEnumerable data);
	}

	public abstract class GH_Component : GH_ActiveObject, IGH_Component
	{
		protected GH_Component(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory)
		{
			Params = new GH_ComponentParamServer(this);
			RegisterInputParams(new GH_InputParamManager(this));
			RegisterOutputParams(new GH_OutputParamManager(this));
		}

		public GH_ComponentParamServer Params { get; }
		public string Message { get; set; }

		protected abstract void RegisterInputParams(GH_InputParamManager pManager);
		protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
		protected abstract void SolveInstance(IGH_DataAccess DA);
		protected virtual void BeforeSolveInstance() { }
		protected virtual void AfterSolveInstance() { }

		public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);

		public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);
		protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

		internal override IEnumerable<IGH_Param> DownstreamParams => Params.Output;

		public override void ClearData()
		{
			base.ClearData();
			foreach (var param in Params) param.ClearData();
		}

		public override void CollectData()
		{
			foreach (var param in Params.Input) param.CollectData();
		}

		/// <summary>Runs SolveInstance over the input data: branches are matched by index, and within a branch item inputs
		/// advance together, the shorter ones repeating their last item. A required input without data stops the solve.</summary>
		public override void ComputeData()
		{
			foreach (var output in Params.Output) ((IParamData)output).ClearVolatile();
			foreach (var input in Params.Input)
				foreach (var message in input.RuntimeMessages(GH_RuntimeMessageLevel.Error)) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
			var missing = Params.Input.FirstOrDefault(p => !p.Optional && p.VolatileDataCount == 0);
			if (missing != null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {missing.NickName} failed to collect data");
				return;
			}

			BeforeSolveInstance();
			var access = new GH_DataAccess(this);
			var treeless = Params.Input.Where(p => p.Access != GH_ParamAccess.tree).ToList();
			int branchCount = Math.Max(1, treeless.Select(p => p.VolatileData.PathCount).DefaultIfEmpty(1).Max());
			for (int b = 0; b < branchCount; b++)
			{
				var branches = Params.Input.Select(p => Branch(p.VolatileData, b)).ToList();
				var itemCounts = Params.Input.Where(p => p.Access == GH_ParamAccess.item).Select(p => branches[Params.Input.IndexOf(p)].items.Count).ToList();
				int iterations = Math.Max(1, itemCounts.DefaultIfEmpty(1).Max());
				var path = branches.Select(x => x.path).FirstOrDefault(x => x != null) ?? new GH_Path(0);
				for (int i = 0; i < iterations; i++)
				{
					access.Begin(branches, i, path);
					SolveInstance(access);
					access.Iteration++;
				}
			}
			AfterSolveInstance();
			foreach (var output in Params.Output)
				foreach (var message in output.RuntimeMessages(GH_RuntimeMessageLevel.Error)) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
		}

		private static (GH_Path path, IList items) Branch(IGH_Structure data, int index)
		{
			if (data.PathCount == 0) return (null, new List<IGH_Goo>());
			var path = data.Paths[Math.Min(index, data.PathCount - 1)];
			return (path, data.get_Branch(path));
		}

		#region Serialization
		/// <summary>Saves the component and each of its parameters (with their persistent data) in child chunks.</summary>
		public override bool Write(GH_IWriter writer)
		{
			base.Write(writer);
			for (int i = 0; i < Params.Input.Count; i++) Params.Input[i].Write(writer.CreateChunk("param_input", i));
			for (int i = 0; i < Params.Output.Count; i++) Params.Output[i].Write(writer.CreateChunk("param_output", i));
			return true;
		}

		public override bool Read(GH_IReader reader)
		{
			base.Read(reader);
			for (int i = 0; i < Params.Input.Count; i++)
				if (reader.FindChunk("param_input", i) is GH_IReader chunk) Params.Input[i].Read(chunk);
			for (int i = 0; i < Params.Output.Count; i++)
				if (reader.FindChunk("param_output", i) is GH_IReader chunk) Params.Output[i].Read(chunk);
			return true;
		}
		#endregion

		#region Parameter managers
		public abstract class GH_ParamManager
		{
			private protected readonly GH_Component m_owner;
			private protected GH_ParamManager(GH_Component owner) { m_owner = owner; }
			private protected abstract List<IGH_Param> List { get; }

			public int ParamCount => List.Count;
			public IGH_Param this[int index] => List[index];

			public int AddParameter(IGH_Param param)
			{
				Register(param);
				return List.Count - 1;
			}

			public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
			{
				param.Name = name;
				param.NickName = nickname;
				param.Description = description;
				param.Access = access;
				return AddParameter(param);
			}

			private protected abstract void Register(IGH_Param param);

			private protected int Add<TParam, TGoo>(TParam param, string name, string nickname, string description, GH_ParamAccess access, object[] defaults)
				where TParam : GH_PersistentParam<TGoo> where TGoo : class, IGH_Goo
			{
				if (defaults != null) param.SetPersistentData(defaults);
				return AddParameter(param, name, nickname, description, access);
			}

			public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Number, GH_Number>(new Param_Number(), name, nickname, description, access, null);
			public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_String, GH_String>(new Param_String(), name, nickname, description, access, null);
			public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Mesh, GH_Mesh>(new Param_Mesh(), name, nickname, description, access, null);
		}

		public class GH_InputParamManager : GH_ParamManager
		{
			internal GH_InputParamManager(GH_Component owner) : base(owner) { }
			private protected override List<IGH_Param> List => m_owner.Params.Input;
			private protected override void Register(IGH_Param param) => m_owner.Params.RegisterInputParam(param);

			public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add<Param_Number, GH_Number>(new Param_Number(), name, nickname, description, access, new object[] { @default });
			/// <summary>
			/// Grasshopper's AddAngleParameter adds a number parameter flagged as an angle; this
			/// stub adds a plain Param_Number with the default, so no angle flag is set.
			/// </summary>
			public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add<Param_Number, GH_Number>(new Param_Number(), name, nickname, description, access, new object[] { @default });
			public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Integer, GH_Integer>(new Param_Integer(), name, nickname, description, access, null);
			public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) => Add<Param_Integer, GH_Integer>(new Param_Integer(), name, nickname, description, access, new object[] { @default });
			public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) => Add<Param_String, GH_String>(new Param_String(), name, nickname, description, access, new object[] { @default });
			public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Boolean, GH_Boolean>(new Param_Boolean(), name, nickname, description, access, null);
			public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) => Add<Param_Boolean, GH_Boolean>(new Param_Boolean(), name, nickname, description, access, new object[] { @default });
			public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Point, GH_Point>(new Param_Point(), name, nickname, description, access, null);
			public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) => Add<Param_Point, GH_Point>(new Param_Point(), name, nickname, description, access, new object[] { @default });
			public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Vector, GH_Vector>(new Param_Vector(), name, nickname, description, access, null);
			public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) => Add<Param_Vector, GH_Vector>(new Param_Vector(), name, nickname, description, access, new object[] { @default });
			public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Plane, GH_Plane>(new Param_Plane(), name, nickname, description, access, null);
			public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) => Add<Param_Plane, GH_Plane>(new Param_Plane(), name, nickname, description, access, new object[] { @default });
			public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Line, GH_Line>(new Param_Line(), name, nickname, description, access, null);
			public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Arc, GH_Arc>(new Param_Arc(), name, nickname, description, access, null);
			public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Curve, GH_Curve>(new Param_Curve(), name, nickname, description, access, null);
			public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Colour, GH_Colour>(new Param_Colour(), name, nickname, description, access, null);
			public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_GenericObject, IGH_Goo>(new Param_GenericObject(), name, nickname, description, access, null);
		}

		public class GH_OutputParamManager : GH_ParamManager
		{
			internal GH_OutputParamManager(GH_Component owner) : base(owner) { }
			private protected override List<IGH_Param> List => m_owner.Params.Output;
			private protected override void Register(IGH_Param param) => m_owner.Params.RegisterOutputParam(param);

			public void Register_StringParam(string name, string nickname, string description, GH_ParamAccess access) => AddTextParameter(name, nickname, description, access);
		}
		#endregion
	}

	/// <summary>The input and output parameters of a component.</summary>
	public class GH_ComponentParamServer : IEnumerable<IGH_Param>
	{
		private readonly GH_Component _owner;

		internal GH_ComponentParamServer(GH_Component owner) { _owner = owner; }

		public List<IGH_Param> Input { get; } = new();
		public List<IGH_Param> Output { get; } = new();

		public event ParameterSourcesChangedEventHandler ParameterSourcesChanged;

		public bool RegisterInputParam(IGH_Param new_param) => Register(Input, new_param);
		public bool RegisterOutputParam(IGH_Param new_param) => Register(Output, new_param);

		private bool Register(List<IGH_Param> list, IGH_Param param)
		{
			if (param == null || list.Contains(param)) return false;
			((GH_DocumentObject)param).m_owner = _owner;
			list.Add(param);
			return true;
		}

		public bool UnregisterInputParameter(IGH_Param param)
		{
			param.RemoveAllSources();
			return Unregister(Input, param);
		}

		public bool UnregisterOutputParameter(IGH_Param param)
		{
			foreach (var recipient in param.Recipients.ToList()) recipient.RemoveSource(param);
			return Unregister(Output, param);
		}

		private bool Unregister(List<IGH_Param> list, IGH_Param param)
		{
			if (!list.Remove(param)) return false;
			((GH_DocumentObject)param).m_owner = null;
			return true;
		}

		public void OnParametersChanged() => _owner.OnAttributesChanged();

		internal void OnParameterSourcesChanged(IGH_Param param)
		{
			int index = Input.IndexOf(param);
			var side = index >= 0 ? GH_ParameterSide.Input : GH_ParameterSide.Output;
			ParameterSourcesChanged?.Invoke(this, new GH_ParamServerEventArgs(param, side, index >= 0 ? index : Output.IndexOf(param)));
		}

		public IEnumerator<IGH_Param> GetEnumerator() => Input.Concat(Output).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>The data access handed to SolveInstance for one iteration.</summary>
	internal class GH_DataAccess : IGH_DataAccess
	{
		private readonly GH_Component _component;
		private List<(GH_Path path, IList items)> _branches;
		private int _item;
		private GH_Path _path;

		public GH_DataAccess(GH_Component component) { _component = component; }

		public int Iteration { get; set; }

		internal void Begin(List<(GH_Path path, IList items)> branches, int item, GH_Path path)
		{
			_branches = branches;
			_item = item;
			_path = path;
		}

		private int InputIndex(string name) => _component.Params.Input.FindIndex(p => p.Name == name || p.NickName == name);
		private int OutputIndex(string name) => _component.Params.Output.FindIndex(p => p.Name == name || p.NickName == name);

		public bool GetData<T>(int index, ref T destination)
		{
			if (index < 0 || index >= _branches.Count) return false;
			var items = _branches[index].items;
			if (items.Count == 0) return false;
			return Convert((IGH_Goo)items[Math.Min(_item, items.Count - 1)], ref destination, index);
		}

		public bool GetData<T>(string name, ref T destination) => GetData(InputIndex(name), ref destination);

		public bool GetDataList<T>(int index, List<T> list)
		{
			if (index < 0 || index >= _branches.Count) return false;
			var items = _branches[index].items;
			foreach (IGH_Goo goo in items)
			{
				T value = default;
				if (goo == null) list.Add(default);
				else if (Convert(goo, ref value, index)) list.Add(value);
			}
			return items.Count > 0;
		}

		public bool GetDataList<T>(string name, List<T> list) => GetDataList(InputIndex(name), list);

		public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
		{
			tree = null;
			if (index < 0 || index >= _component.Params.Input.Count) return false;
			var data = _component.Params.Input[index].VolatileData;
			if (data is GH_Structure<T> same)
			{
				tree = same;
				return true;
			}
			tree = new GH_Structure<T>();
			foreach (var path in data.Paths)
			{
				var branch = tree.EnsurePath(path);
				foreach (IGH_Goo goo in data.get_Branch(path))
				{
					T value = default;
					branch.Add(goo != null && Convert(goo, ref value, index) ? value : default);
				}
			}
			return true;
		}

		/// <summary>The goo itself when it is a T, else the goo's cast to T, else a new goo T that casts from it.</summary>
		private bool Convert<T>(IGH_Goo goo, ref T destination, int index)
		{
			if (goo == null) return false;
			if (goo is T same)
			{
				destination = same;
				return true;
			}
			if (goo is GH_GooBase baseGoo && baseGoo.CastToExisting(ref destination)) return true;
			if (goo.CastTo(out T cast))
			{
				destination = cast;
				return true;
			}
			if (typeof(IGH_Goo).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract && typeof(T).GetConstructor(Type.EmptyTypes) != null)
			{
				var target = (IGH_Goo)Activator.CreateInstance(typeof(T));
				if (target.CastFrom(goo))
				{
					destination = (T)target;
					return true;
				}
			}
			_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {goo.TypeName} » {typeof(T).Name} (input {_component.Params.Input[index].NickName})");
			return false;
		}

		public bool SetData(int paramIndex, object data)
		{
			if (paramIndex < 0 || paramIndex >= _component.Params.Output.Count) return false;
			((IParamData)_component.Params.Output[paramIndex]).Append(data, _path);
			return true;
		}

		public bool SetData(string paramName, object data) => SetData(OutputIndex(paramName), data);

		public bool SetDataList(int paramIndex, IEnumerable data)
		{
			if (paramIndex < 0 || paramIndex >= _component.Params.Output.Count) return false;
			var output = (IParamData)_component.Params.Output[paramIndex];
			if (data != null)
				foreach (var item in data) output.Append(item, _path);
			return true;
		}

		public bool SetDataList(string paramName, IEnumerable data) => SetDataList(OutputIndex(paramName), data);
	}
}
