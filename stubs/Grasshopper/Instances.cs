// Stands in for Grasshopper.dll: the application-wide objects (Grasshopper.Instances, Grasshopper.CentralSettings).
using Grasshopper.Kernel;

namespace Grasshopper
{
	public delegate void CanvasFullNamesChangedEventHandler();

	public static class Instances
	{
		/// <summary>The one component server of this process; a host loads plug-in assemblies through it.</summary>
		public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
	}

	public static class CentralSettings
	{
		private static bool _canvasFullNames;

		public static event CanvasFullNamesChangedEventHandler CanvasFullNamesChanged;

		/// <summary>Whether the canvas shows full names instead of nicknames; setting a new value raises CanvasFullNamesChanged.</summary>
		public static bool CanvasFullNames
		{
			get => _canvasFullNames;
			set
			{
				if (_canvasFullNames == value) return;
				_canvasFullNames = value;
				CanvasFullNamesChanged?.Invoke();
			}
		}

		public static bool PreviewMeshEdges { get; set; } = true;
	}
}
