/*
 * Keeps exactly one of two subscriber objects active: Normal once ClientCache reports a created
 * player, Tutorial otherwise. Awake publishes the static Instance and applies the choice.
 * UpdateSubscribers can be called again through Instance when that state changes.
 */
namespace LpClient.GameEvents.Subscribers
{
    using UnityEngine;

    public class SubscribersManager : MonoBehaviour
    {
        public GameObject Normal;
        public GameObject Tutorial;

        public static SubscribersManager Instance;

        private void Awake()
        {
            Instance = this;
            UpdateSubscribers();
        }

        public void UpdateSubscribers()
        {
            // Both are turned off first, so a later call never leaves both active.
            Normal.SetActive(false);
            Tutorial.SetActive(false);

            if (ClientCache.IsPlayerCreated)
            {
                Normal.SetActive(true);
            }
            else
            {
                Tutorial.SetActive(true);
            }
        }
    }
}
