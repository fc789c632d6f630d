/*
 * Shows every remote notification message as a toast by registering a callback with the scene's
 * `RemoteNotificationManager` on wake.
 */
using LpClient.GUI.Toast;
using LpClient.PushNotification;
using LpClient.Utility.Generic;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Event
{
    public class EventToastSpawner : MonoBehaviour
    {
        void Awake()
        {
            RemoteNotificationManager rnm = FindObjectOfType<RemoteNotificationManager>();
            rnm.RegisterCallBack(CallBack);
        }

        /// <summary>
        /// Only the message text is used; the additional parameters are ignored.
        /// </summary>
        private void CallBack(string message, Dictionary<string, object> additionalParameters)
        {
            Toaster.Instance.CreateNotificationToast(message);
        }
    }
}
