namespace DalraVan.ModelObjects.Structural.Concrete
{
	/// <summary>
	/// Auto is 0 and is the default value.
	/// </summary>
	public enum LengthDefinition
	{
		Auto,
		Manual
	}
}
