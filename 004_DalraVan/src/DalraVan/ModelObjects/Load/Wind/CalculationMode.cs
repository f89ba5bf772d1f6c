/*
 * Three wind calculation modes numbered 0 to 2; EN1991_1_4_Qp_Normal is the default.
 */
namespace DalraVan.ModelObjects.Load.Wind
{
	public enum CalculationMode
	{
		EN1991_1_4_Qp_Normal,
		EN1991_1_4_GermanNA_Qp_Simple,
		EN1991_1_4_GermanNA_Qp_Mixed
	}
}
