/*
 * Forwards colour change requests to the server while the component is enabled. Each
 * PlayerChangeColorEvent sends a ChooseColorRequest with the event's colour set. The event
 * callback receives true only when the server reports RequestResult.Success.
 */
using Combat.Network.Requests.Player;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Network.PhotonEngine;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class PlayerColorSubscriber : MonoBehaviour
    {
        private void OnEnable()
        {
            Events.AddListener<PlayerChangeColorEvent>(HandlePlayerChangeColorEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<PlayerChangeColorEvent>(HandlePlayerChangeColorEvent);
        }

        private void HandlePlayerChangeColorEvent(PlayerChangeColorEvent e)
        {
            MessageHandler.Instance.SendOperation(new ChooseColorRequest(e.ColorSet, (result) =>
            {
                e.CallBack.Invoke(result == (short) RequestResult.Success);
            }));
        }
    }
}
