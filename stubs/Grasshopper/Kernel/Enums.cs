// Stands in for Grasshopper.dll (Grasshopper.Kernel): the enumerations and small event types of the kernel.
namespace Grasshopper.Kernel
{
	[Flags]
	public enum GH_Exposure
	{
		hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64, septenary = 128, obscure = 65536
	}

	public enum GH_ParamAccess { item = 0, list = 1, tree = 2 }

	public enum GH_RuntimeMessageLevel { Blank = 0, Remark = 1, Warning = 10, Error = 20 }

	public enum GH_GetterResult { success = 0, cancel = 1, accept = 2 }

	public enum GH_ParameterSide { Input = 0, Output = 1 }

	public enum GH_LoadingInstruction { Proceed = 0, Abort = 1 }

	/// <summary>Where an object stands in the current solution.</summary>
	public enum GH_SolutionPhase { Blank = 0, Collecting = 1, Collected = 2, Computing = 3, Computed = 4, Failed = 5 }

	public delegate void SolutionExpiredEventHandler(IGH_DocumentObject sender, GH_SolutionExpiredEventArgs e);
	public delegate void SolutionEndEventHandler(object sender, GH_SolutionEventArgs e);
	public delegate void ParameterSourcesChangedEventHandler(object sender, GH_ParamServerEventArgs e);

	public class GH_SolutionExpiredEventArgs : EventArgs { }

	public class GH_SolutionEventArgs : EventArgs
	{
		public GH_SolutionEventArgs(GH_Document document) { Document = document; }
		public GH_Document Document { get; }
	}

	public class GH_ParamServerEventArgs : EventArgs
	{
		public GH_ParamServerEventArgs(IGH_Param parameter, GH_ParameterSide side, int index)
		{
			Parameter = parameter;
			ParameterSide = side;
			ParameterIndex = index;
		}
		public IGH_Param Parameter { get; }
		public GH_ParameterSide ParameterSide { get; }
		public int ParameterIndex { get; }
	}
}
