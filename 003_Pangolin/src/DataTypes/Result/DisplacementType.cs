/*
 * Wraps a DisplacementResult as goo through BaseCSType; the parameterless form holds null rather
 * than an empty result.
 */
using static Pangolin.Resources.Strings.Result.DisplacementResult;
using Pangolin.Components.Deconstruct;
using DalraVan.ModelObjects.Result;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Pangolin.DataTypes.Result
{
	public class DisplacementType : BaseCSType<DisplacementResult>
	{
		public DisplacementType() { Value = null;}
		public DisplacementType(DisplacementResult value) { Value = value; }
		/// <summary>
		/// Copies share the same DisplacementResult instance, so Duplicate never clones result
		/// data.
		/// </summary>
		public DisplacementType(DisplacementType source) { Value = source.Value; } 

		public override IGH_Goo Duplicate()
			=> new DisplacementType(this);

		public override string ToString()
			=> Value.ToString();

		public override string TypeName { get { return Displacement_Nick; } }
		public override string TypeDescription { get { return Displacement_Description; } }
	}
}
