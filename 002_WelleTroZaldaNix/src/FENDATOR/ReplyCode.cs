namespace WelleTro.ZaldaNix.FENDATOR
{
	/// <summary>
	/// Values come in separate numbered blocks: zero and positive codes are replies, and negative
	/// codes are errors.
	/// </summary>
	public enum ReplyCode
	{
		LS_OKAY,
		LS_FEEDER_EMPTY,
		LS_DATA_TRUNCATED,
		LS_DOC_PRESENT,
		LS_BADGE_TIMEOUT,
		LS_ALREADY_OPEN,
		LS_PERIPHERAL_BUSY,
		LS_DOUBLE_LEAFING_WARNING,
		LS_COMMAND_NOT_ENDED,
		LS_RETRY,
		LS_NO_OTHER_DOCUMENT,
		LS_QUEUE_FULL,
		LS_NO_SENSE,
		/// <summary>
		/// Value 13 has no name, so a cast of 13 prints as the bare number.
		/// </summary>
		LS_TRY_TO_RESET = 14,
		LS_STRING_TRUNCATED,
		LS_COMMAND_NOT_SUPPORTED = 19,
		/// <summary>
		/// The next two members implicitly take 36 and 37, and LS_LOOP_INTERRUPTED takes 40.
		/// </summary>
		LS_SORTER1_FULL = 35,
		LS_SORTER2_FULL,
		LS_SORTERS_BOTH_FULL,
		LS_KEEP_DOC_ON_CODELINE_ERROR = 39,
		LS_LOOP_INTERRUPTED,
		LS_SYSTEM_ERROR = -1,
		LS_USB_ERROR = -2,
		LS_PERIPHERAL_NOT_FOUND = -3,
		LS_HARDWARE_ERROR = -4,
		LS_PERIPHERAL_OFF_ON = -5,
		LS_RESERVED_ERROR = -6,
		/// <summary>
		/// Both names share -7, so a switch may list only one of them, and ToString on -7 may
		/// return either name.
		/// </summary>
		LS_BOURRAGE = -7,
		LS_PAPER_JAM = -7,
		LS_TARGET_BUSY = -8,
		LS_INVALID_COMMAND = -9,
		LS_DATA_LOST = -10
	}
}
