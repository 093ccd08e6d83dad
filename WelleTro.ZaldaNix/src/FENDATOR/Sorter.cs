/*
 * Defines seven sorter choices, numbered 0 to 6 in declared order.
 */
namespace WelleTro.ZaldaNix.FENDATOR
{
	public enum Sorter
	{
		/// <summary>
		/// Being first, this is also the enum's default value.
		/// </summary>
		HOLD_DOCUMENT,
		SORTER_BAY1,
		SORTER_BAY2,
		SORTER_AUTOMATIC,
		SORTER_SWITCH_1_TO_2,
		EJECT_DOCUMENT,
		SORTER_ON_CODELINE_CALLBACK
	}
}
