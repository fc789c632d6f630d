/*
 * View contract that tries to start the attack tutorial when asked.
 */
namespace Combat
{
	public interface IAttackTutorialView
	{
		void TryStartAttackTutorial();
	}
}
