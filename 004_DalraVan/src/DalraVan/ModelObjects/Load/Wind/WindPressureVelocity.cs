/*
 * Holds a named set of wind velocity inputs as plain settable values written under WINDPRESS_VEL
 * tags: a category, a calculation mode and numeric factors. Nothing here derives one value from
 * another, so the properties are independent, and none is checked against a range.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("WINDPRESS_VEL")]
	public class WindPressureVelocity : ModelObjectWithName
	{
		[CustomSerializedName("WINDPRESS_VEL_Category")]
		public Category Category { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_CalcMode")]
		public CalculationMode CalculationMode { get; set; }
		
		[CustomSerializedName("WINDPRESS_VEL_Velocity")]
		public double Velocity { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_Velocity0")]
		public double Velocity0 { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_L_Shore")]
		public double L_Shore { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_L_Town")]
		public double L_Town { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_Shelt_eff")]
		public bool Shelt_eff { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_H_ave")]
		public double H_ave { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_X_dis")]
		public double X_dis { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_Altitude")]
		public double Altitude { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_DirectionalFac")]
		public double DirectionalFac { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_SeasonalFac")]
		public double SeasonalFac { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_ShapeFac")]
		public double ShapeFac { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_ProbabilityFac")]
		public double ProbabilityFac { get; set; }

		[CustomSerializedName("WINDPRESS_VEL_AnnualProbExceed")]
		public double AnnualProbExceed { get; set; }

		/// <summary>
		/// Defaults to empty rather than null, so a new instance has a string to serialize.
		/// </summary>
		[CustomSerializedName("WINDPRESS_VEL_Name")]
		public override string Name { get; set; } = "";

		/// <summary>
		/// Every instance counts as valid, so a WindSimulationSurface that refers to this object
		/// depends only on the reference being set, not on the values stored.
		/// </summary>
		public override bool IsValid()
		{
			return true;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
