/*
 * Implements IErrorMessageDisplayer with empty methods, so every error notification is dropped;
 * GetErrorMessageDisplayer returns it in replay mode.
 */
using Combat;

namespace LpClient.Combat
{
    public class NotShowingErrorMessageDisplayer : IErrorMessageDisplayer
    {
        public void ShowInvalidSpawnPosition()
        {
        }

        public void ShowCapturedOutpostTargeted()
        {
        }

        public void ShowWaypointFailed()
        {
        }

        public void ShowEmptyModifier()
        {
        }
    }
}
