/*
 * Exposes one check of whether a state needs reloading.
 */
namespace LpClient.GameState
{
	public interface IGameStatePersistentLogic
	{
		bool NeedReload();
	}
}
