/*
 * Outcome of issuing a combat command: success, failure or out of range.
 */
namespace Combat
{
	public enum CommandType
	{
		Success = 0,
		Fail = 1,
		NotInRange = 2
	}
}
