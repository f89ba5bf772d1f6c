/*
 * Terrain categories are numbered from 0 in order: the five general ones are 0 to 4, the GermanNA
 * ones 5 to 7 and the UK ones 8 to 10.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
	public enum Category
	{
		EN1991_1_4_Terrain0,
		EN1991_1_4_TerrainI,
		EN1991_1_4_TerrainII,
		EN1991_1_4_TerrainIII,
		EN1991_1_4_TerrainIV,

		EN1991_1_4_TerrainGermanNAI, EN1991_1_4_TerrainGermanNAII,
		EN1991_1_4_TerrainGermanNAIII,
		EN1991_1_4_TerrainUKSea,
		EN1991_1_4_TerrainUKCountry,
		EN1991_1_4_TerrainUKCity
	}
}
