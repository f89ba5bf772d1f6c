/*
 * Stores a named friction value and its FrictionType for serialization. Nothing is computed here,
 * and IsValid accepts every instance, so a surface that refers to it only needs it to be present.
 */
using System;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("WINDPRESS_FRIC")]
	public class WindPressureFriction : ModelObjectWithName
	{
		[CustomSerializedName("WINDPRESS_FRIC_Value")]
		public double Value { get; set; }

		[CustomSerializedName("WINDPRESS_FRIC_Type")]
		public FrictionType Type { get; set; }

		[CustomSerializedName("WINDPRESS_FRIC_Name")]
		public override string Name { get; set; } = "";

		public override bool IsValid()
		{
			return true;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
