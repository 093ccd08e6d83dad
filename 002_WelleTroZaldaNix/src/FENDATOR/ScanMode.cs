namespace WelleTro.ZaldaNix.FENDATOR
{
	/// <summary>
	/// Only values 3 and 5 are defined; casting any other integer yields an unnamed value.
	/// </summary>
	public enum ScanMode
	{
		GR16DPI200 = 3,
		GR256DPI200 = 5
	}
}
