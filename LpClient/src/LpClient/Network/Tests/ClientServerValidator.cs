/*
 * Debug check that compares the client's cached resource totals with the server's after chosen
 * messages and shows a popup listing each mismatch. When enabled, any received message whose sub
 * code is in SubCodesToHandle triggers a synchronous player fetch. The reply is then compared
 * field by field with the own player in the client cache.
 */
using Common.NetworkCodes;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace LpClient.Network.Tests
{
    public class ClientServerValidator : MonoBehaviour
    {
        public static ClientServerValidator Instance { get; private set; }

        public bool Enabled;
        public MessageSubCode[] SubCodesToHandle;

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Enabled is read only once here for the subscription, so turning it on later does not
            // subscribe. ValidateManually still checks it on every call.
            if (Enabled)
            {
                MessageHandler.Instance.OnMessageReceived += HandleMessageReceived;
            }
        }

        void HandleMessageReceived(ExitGames.Client.Photon.OperationResponse response, MessageSubCode messageSubCode)
        {
            if (SubCodesToHandle.Contains(messageSubCode))
            {
                ValidateManually(messageSubCode);
            }
        }

        public void ValidateManually(MessageSubCode messageSubCode)
        {
            if (!Enabled) return;

            // The comparison runs in the request's callback, so it sees the client cache as it is
            // when the reply arrives. The return code is not checked.
            SingletonMonoBehaviourSimple<LoadScene.SynchronousMessageHandler>.Instance.SendSynchronousOperation(
                new GetPlayerRequest(
                    (returnCode, playerCommon)
                    => Validate(playerCommon, messageSubCode)));
        }

        private void Validate(CommonData.EntityCommons.PlayerCommon p, MessageSubCode messageSubCode)
        {
            // Credit, plastic, alloy, exo and gems are compared, and each differing field adds a
            // line with both values. When all five match, no popup is shown.
            string validationString = string.Empty;
            if (GameEvents.ClientCache.OwnPlayer.Credit != p.Credit) validationString += "credit mismatch client: " + GameEvents.ClientCache.OwnPlayer.Credit + " - server: " + p.Credit + "\n";
            if (GameEvents.ClientCache.OwnPlayer.Plastic != p.Plastic) validationString += "plastic mismatch client: " + GameEvents.ClientCache.OwnPlayer.Plastic + " - server: " + p.Plastic + "\n";
            if (GameEvents.ClientCache.OwnPlayer.Alloy != p.Alloy) validationString += "alloy mismatch client: " + GameEvents.ClientCache.OwnPlayer.Alloy + " - server: " + p.Alloy + "\n";
            if (GameEvents.ClientCache.OwnPlayer.Exo != p.Exo) validationString += "exo mismatch client: " + GameEvents.ClientCache.OwnPlayer.Exo + " - server: " + p.Exo + "\n";
            if (GameEvents.ClientCache.OwnPlayer.Gems != p.Gems) validationString += "gem mismatch client: " + GameEvents.ClientCache.OwnPlayer.Gems + " - server: " + p.Gems + "\n";

            if (!string.IsNullOrEmpty(validationString))
                SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup("Player out of sync after " + messageSubCode, validationString, "Reload");
        }
    }
}
