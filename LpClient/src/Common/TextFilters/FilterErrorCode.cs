/*
 * Outcomes of a text filter check; None aliases Ok, and both are zero.
 */
namespace Common.TextFilters
{
	public enum FilterErrorCode
	{
		Ok,
		TooShort,
		TooLong,
		Profanity,
		InvalidCharacter,
		Empty,
		None = Ok
	}

}
