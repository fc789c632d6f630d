/*
 * Modes a combat session runs in: normal and alliance attacks, replays, events, tutorials and
 * validation, each with debug variants where listed.
 */
namespace Combat
{
	public enum GameMode
	{
		None,
		NormalAttack,
		NormalAttackDebugWithUi,
		Replay,
		ReplayLocalDebug,
		ReplayRemoteDebug,
		AllianceAttack,
		AllianceAttackDebug,
		Event,
		TutorialFirstOverseer,
		TutorialSecondOverseer,
		Validation,
		EventTutorial
	}
}
