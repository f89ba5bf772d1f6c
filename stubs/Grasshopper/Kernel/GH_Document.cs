// Stands in for Grasshopper.dll (Grasshopper.Kernel.GH_Document): holds objects and their wires and solves them,
// upstream objects first (locked ones not at all), raising the solution events.
namespace Grasshopper.Kernel
{
	public interface IGH_DocumentOwner
	{
		GH_Document OwnerDocument();
	}

	public class GH_Document
	{
		private readonly List<IGH_DocumentObject> _objects = new();
		private bool _solving;
		private bool _solveAgain;

		public IList<IGH_DocumentObject> Objects => _objects.AsReadOnly();
		public IGH_DocumentOwner Owner { get; set; }
		public bool Enabled { get; set; } = true;
		public string FilePath { get; set; }
		/// <summary>Names of the undo records taken by the objects (no undo is performed).</summary>
		public List<string> UndoRecords { get; } = new();

		public event SolutionEndEventHandler SolutionEnd;

		public bool AddObject(IGH_DocumentObject obj, bool update)
		{
			if (obj == null || _objects.Contains(obj)) return false;
			var docObject = (GH_DocumentObject)obj;
			var oldDocument = docObject.m_document;
			_objects.Add(obj);
			docObject.m_document = this;
			if (oldDocument != null && oldDocument != this)
			{
				oldDocument._objects.Remove(obj);
				obj.MovedBetweenDocuments(oldDocument, this);
			}
			else
			{
				obj.AddedToDocument(this);
			}
			if (obj is GH_Component component)
				foreach (var param in component.Params) param.AddedToDocument(this);
			if (update) NewSolution(false);
			return true;
		}

		/// <summary>Solves every expired object; with expireAllObjects every object is expired first. A solution asked for
		/// while one runs is run once that one has ended.</summary>
		public void NewSolution(bool expireAllObjects)
		{
			if (_solving)
			{
				_solveAgain = true;
				return;
			}
			if (!Enabled) return;
			if (expireAllObjects)
				foreach (var obj in _objects.OfType<IGH_ActiveObject>()) obj.ClearData();

			_solving = true;
			try
			{
				foreach (var obj in _objects.OfType<IGH_ActiveObject>().ToList()) Solve(obj);
			}
			finally
			{
				_solving = false;
			}
			SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(this));
			if (_solveAgain)
			{
				_solveAgain = false;
				NewSolution(false);
			}
		}

		/// <summary>Solves the objects that feed obj, then obj itself.</summary>
		private void Solve(IGH_ActiveObject obj)
		{
			if (obj.Phase != GH_SolutionPhase.Blank) return;
			if (obj.Locked)
			{
				// A locked (disabled) object does not compute and hands on no data.
				obj.Phase = GH_SolutionPhase.Computed;
				return;
			}
			obj.Phase = GH_SolutionPhase.Collecting;
			var inputs = obj is GH_Component component ? component.Params.Input : new List<IGH_Param> { (IGH_Param)obj };
			foreach (var source in inputs.SelectMany(p => p.Sources).ToList())
				if (((GH_DocumentObject)source).TopLevelObject is IGH_ActiveObject upstream && upstream != obj) Solve(upstream);
			try
			{
				obj.CollectData();
				obj.Phase = GH_SolutionPhase.Computing;
				obj.ComputeData();
				obj.Phase = GH_SolutionPhase.Computed;
			}
			catch (Exception e)
			{
				obj.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message);
				obj.Phase = GH_SolutionPhase.Failed;
			}
		}
	}
}
