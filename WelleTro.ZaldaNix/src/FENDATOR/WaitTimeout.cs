/*
 * Defines a yes/no wait choice whose members carry explicit values 87 and 71 rather than 0 and 1.
 */
namespace WelleTro.ZaldaNix.FENDATOR
{
	/// <summary>
	/// An uninitialised WaitTimeout is 0, which matches neither member.
	/// </summary>
	public enum WaitTimeout
	{
		WAIT_YES = 87,
		WAIT_NO = 71
	}
}
