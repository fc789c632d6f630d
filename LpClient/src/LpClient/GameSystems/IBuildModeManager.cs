/*
 * Registers or unregisters build mode, and resets or extends its edit-time limits.
 */
namespace LpClient.GameSystems
{
	public interface IBuildModeManager
	{
		void RegisterBuildMode();
		void UnregisterBuildMode();

		void ResetMaxEditTime();
		void ResetElapsedEditTime();
		void ExtendMaxEditTime();
	}
}
