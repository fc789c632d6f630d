/*
 * View that displays the current command count passed to it.
 */
namespace Combat
{
	public interface ICommandPoolView
	{
		void SetCurrentCommands(int commands);
	}
}
