/*
 * Holds a named set of global wind values as plain settable numbers, each written under its
 * WINDGLOBAL tag when serialized.
 */
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("WINDGLOBAL")]
	public class WindGlobal : ModelObjectWithName
	{
		[CustomSerializedName("WINDGLOBAL_MainDir")]
		public double MainDirection { get; set; }

		[CustomSerializedName("WINDGLOBAL_D0")]
		public int D0 { get; set; }

		[CustomSerializedName("WINDGLOBAL_D90")]
		public int D90 { get; set; }

		[CustomSerializedName("WINDGLOBAL_Area")]
		public double Area { get; set; }

		[CustomSerializedName("WINDGLOBAL_Z")]
		public double Z { get; set; }

		[CustomSerializedName("WINDGLOBAL_Damping")]
		public double Damping { get; set; }

		[CustomSerializedName("WINDGLOBAL_Name")]
		public override string Name { get; set; } = "";

		/// <summary>
		/// No value is range-checked, so every instance reports itself valid, including a new one
		/// with all zeros.
		/// </summary>
		public override bool IsValid()
		{
			return true;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
