// Stands in for Grasshopper.dll (Grasshopper.Kernel): the base of every document object (description, menus,
// attributes, expiry) and of every object that takes part in a solution (runtime messages, locking).
using System.Drawing;
using System.Windows.Forms;
using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
	public interface IGH_InstanceDescription
	{
		string Name { get; set; }
		string NickName { get; set; }
		string Description { get; set; }
		string Category { get; set; }
		string SubCategory { get; set; }
		Guid InstanceGuid { get; }
		Guid ComponentGuid { get; }
	}

	public interface IGH_DocumentObject : IGH_InstanceDescription, GH_ISerializable
	{
		event SolutionExpiredEventHandler SolutionExpired;
		IGH_Attributes Attributes { get; set; }
		GH_Exposure Exposure { get; }
		void CreateAttributes();
		GH_Document OnPingDocument();
		void ExpireSolution(bool recompute);
		bool AppendMenuItems(ToolStripDropDown menu);
		void AddedToDocument(GH_Document document);
		void RemovedFromDocument(GH_Document document);
		void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument);
	}

	public interface IGH_ActiveObject : IGH_DocumentObject
	{
		bool Locked { get; set; }
		GH_SolutionPhase Phase { get; set; }
		void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
		IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
		void ClearRuntimeMessages();
		void ClearData();
		void CollectData();
		void ComputeData();
	}

	public abstract class GH_InstanceDescription : IGH_InstanceDescription
	{
		protected GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
		{
			Name = name;
			NickName = nickname;
			Description = description;
			Category = category;
			SubCategory = subCategory;
		}

		public string Name { get; set; }
		public string NickName { get; set; }
		public string Description { get; set; }
		public string Category { get; set; }
		public string SubCategory { get; set; }
		public Guid InstanceGuid { get; internal set; } = Guid.NewGuid();
		public virtual Guid ComponentGuid => Guid.Empty;
	}

	public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
	{
		protected IGH_Attributes m_attributes;
		internal GH_Document m_document;
		/// <summary>The component a parameter belongs to; null for objects that stand alone in a document.</summary>
		internal IGH_DocumentObject m_owner;

		protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory) { }

		public abstract override Guid ComponentGuid { get; }
		protected virtual Bitmap Icon => null;
		public virtual GH_Exposure Exposure => GH_Exposure.primary;
		public virtual IEnumerable<string> Keywords => null;

		public event SolutionExpiredEventHandler SolutionExpired;

		public IGH_Attributes Attributes
		{
			get
			{
				if (m_attributes == null) CreateAttributes();
				return m_attributes;
			}
			set => m_attributes = value;
		}

		public abstract void CreateAttributes();

		/// <summary>The object that stands in the document: the owning component for a component parameter, else this.</summary>
		internal IGH_DocumentObject TopLevelObject => m_owner ?? this;

		public GH_Document OnPingDocument() => m_owner != null ? m_owner.OnPingDocument() : m_document;

		/// <summary>
		/// The recompute flag is ignored here and only SolutionExpired is raised. In Grasshopper,
		/// expiring a document object with recompute set also starts a new solution of its
		/// document. GH_ActiveObject below starts that solution itself.
		/// </summary>
		public virtual void ExpireSolution(bool recompute) => OnSolutionExpired();

		public void ExpireSolutionTopLevel(bool recompute) => TopLevelObject.ExpireSolution(recompute);

		protected void OnSolutionExpired() => SolutionExpired?.Invoke(this, new GH_SolutionExpiredEventArgs());

		/// <summary>
		/// This does nothing in this stub. Grasshopper raises the object's DisplayExpired event
		/// here so the canvas redraws.
		/// </summary>
		public void OnDisplayExpired(bool redraw) { }

		public void OnAttributesChanged() => m_attributes?.ExpireLayout();

		/// <summary>
		/// This stub only appends the name to the document's UndoRecords list and returns a new
		/// Guid that nothing keeps, so nothing can be undone. Grasshopper records an undo action
		/// with the document's undo server.
		/// </summary>
		public Guid RecordUndoEvent(string name)
		{
			var document = OnPingDocument();
			document?.UndoRecords.Add(name);
			return Guid.NewGuid();
		}

		public virtual void AddedToDocument(GH_Document document) { }
		public virtual void RemovedFromDocument(GH_Document document) { }
		public virtual void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument) { }

		#region Menus
		/// <summary>Fills a context menu the way the canvas does: the object's own items.</summary>
		public virtual bool AppendMenuItems(ToolStripDropDown menu)
		{
			// Only the object's additional items go into the menu. Grasshopper first adds its
			// standard items, such as the name box, Preview and Enabled, before the additional
			// ones.
			AppendAdditionalMenuItems(menu);
			return true;
		}

		public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }

		public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text) => Menu_AppendItem(menu, text, null, true, false);
		public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, true, false);
		public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled) => Menu_AppendItem(menu, text, click, enabled, false);

		public static ToolStripMenuItem Menu_AppendItem(ToolStripDropDown menu, string text, EventHandler click, bool enabled, bool @checked)
		{
			var item = new ToolStripMenuItem(text, null, click) { Enabled = enabled, Checked = @checked };
			menu?.Items.Add(item);
			return item;
		}

		public static ToolStripSeparator Menu_AppendSeparator(ToolStripDropDown menu)
		{
			var separator = new ToolStripSeparator();
			menu?.Items.Add(separator);
			return separator;
		}
		#endregion

		#region Serialization
		public virtual bool Write(GH_IWriter writer)
		{
			writer.SetGuid("InstanceGuid", InstanceGuid);
			writer.SetString("Name", Name);
			writer.SetString("NickName", NickName);
			writer.SetString("Description", Description ?? "");
			return true;
		}

		public virtual bool Read(GH_IReader reader)
		{
			Guid id = InstanceGuid;
			string name = Name, nickName = NickName, description = Description;
			reader.TryGetGuid("InstanceGuid", ref id);
			reader.TryGetString("Name", ref name);
			reader.TryGetString("NickName", ref nickName);
			reader.TryGetString("Description", ref description);
			InstanceGuid = id;
			Name = name;
			NickName = nickName;
			Description = description;
			return true;
		}
		#endregion
	}

	/// <summary>A document object that takes part in solutions: it collects data, computes it and keeps runtime messages.</summary>
	public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
	{
		private readonly List<(GH_RuntimeMessageLevel level, string text)> _messages = new();

		protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
			: base(name, nickname, description, category, subCategory) { }

		public bool Locked { get; set; }
		public GH_SolutionPhase Phase { get; set; }

		public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => _messages.Add((level, text));

		public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => _messages.Where(m => m.level == level).Select(m => m.text).ToList();

		public void ClearRuntimeMessages() => _messages.Clear();

		public virtual void ClearData()
		{
			ClearRuntimeMessages();
			Phase = GH_SolutionPhase.Blank;
		}

		public abstract void CollectData();
		public abstract void ComputeData();

		/// <summary>The parameters whose data this object hands on (a component's outputs, or a parameter itself).</summary>
		internal abstract IEnumerable<IGH_Param> DownstreamParams { get; }

		/// <summary>Clears this object's data and that of everything downstream; with recompute the document solves again.</summary>
		public override void ExpireSolution(bool recompute)
		{
			if (Phase != GH_SolutionPhase.Blank)
			{
				ClearData();
				foreach (var recipient in DownstreamParams.SelectMany(p => p.Recipients).ToList())
					((GH_DocumentObject)recipient).TopLevelObject.ExpireSolution(false);
			}
			base.ExpireSolution(recompute);
			if (recompute) OnPingDocument()?.NewSolution(false);
		}
	}
}
