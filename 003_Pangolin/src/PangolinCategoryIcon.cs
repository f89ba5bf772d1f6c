/*
 * Before components load, gives the "Pangolin" category its icon and the letter P as its symbol,
 * then lets loading proceed.
 */
using Grasshopper.Kernel;
using Grasshopper;

namespace Pangolin
{
	public class PangolinCategoryIcon : GH_AssemblyPriority
	{
		public override GH_LoadingInstruction PriorityLoad()
		{
			Instances.ComponentServer.AddCategoryIcon("Pangolin", Properties.Resources.pangolinicon);
			Instances.ComponentServer.AddCategorySymbolName("Pangolin", 'P');
			return GH_LoadingInstruction.Proceed;
		}
	}
}
