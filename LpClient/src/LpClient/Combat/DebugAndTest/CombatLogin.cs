/*
 * Logs in by device id through Photon: Update polls each frame until PhotonEngine.Instance exists,
 * then attaches a no-op handler once, while Login attaches a handler that, when
 * OnConnectionEstablished fires, sends a LoginWithDeviceIdRequest and runs the given action from
 * its callback.
 */
using System;
using LpClient.Network.PhotonEngine;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class CombatLogin : MonoBehaviour
    {
        private bool _isSubscribed;

        /// <summary>
        /// Set in Awake, so it stays null until this component's Awake has run, and a later
        /// instance replaces it.
        /// </summary>
        public static CombatLogin Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (!_isSubscribed)
            {
                if (PhotonEngine.Instance != null)
                {
                    PhotonEngine.Instance.OnConnectionEstablished += () => { };
                    _isSubscribed = true;
                }
            }
        }

        public void Login(string deviceId, Action action)
        {
            // Each call adds another handler, so calling Login twice sends two requests on the
            // next connection event; the callback ignores its result arguments.
            PhotonEngine.Instance.OnConnectionEstablished += () =>
                                                             {
                                                                 MessageHandler.Instance.SendOperation(
                                                                                                       new LoginWithDeviceIdRequest(
                                                                                                            deviceId,
                                                                                                            (e, playerId) =>
                                                                                                            {
                                                                                                                action.Invoke();
                                                                                                            }
                                                                                                       )
                                                                                                      );
                                                             };
        }
    }
}
