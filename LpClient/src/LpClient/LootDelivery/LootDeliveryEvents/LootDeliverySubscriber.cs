/*
 * Reacts to two game events while enabled. A timed loot collection runs its callback first and
 * then sends a redeem request to the server; the request ignores the server's reply. When an
 * attack scene ends in a win, the subscriber refreshes event loot or records a tutorial
 * checkpoint. Listeners are added in OnEnable and removed in OnDisable, so the component handles
 * nothing while it is disabled.
 */
using LpClient.Network.PhotonEngine;
using UnityEngine;
using Combat.Network.Requests.Player;
using Common.Tutorial;
using CommonData.TypeEnums;
using LpClient.Network;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.Utility;

namespace LpClient.LootDelivery.LootDeliveryEvents
{
	public class LootDeliverySubscriber : MonoBehaviour
	{
		private void OnEnable()
		{
			Events.AddListener<CollectOverTimeLootEvent>(HandleEvent);
            Events.AddListener<AttackSceneEndEvent>(HandleEvent);
        }

		private void OnDisable()
		{
			Events.RemoveListener<CollectOverTimeLootEvent>(HandleEvent);
            Events.RemoveListener<AttackSceneEndEvent>(HandleEvent);
        }
        
        private void HandleEvent(CollectOverTimeLootEvent e)
        {
            // The callback runs before the server request is sent and is always given true, so the
            // client credits the loot locally without waiting for a reply.
            e.CallBack.Invoke(true);

            MessageHandler.Instance.SendOperation(new RedeemCaptureLootRequest(ServerTime.UtcNow ,e.Type, (s) =>{
                //do nothing
            }));
        }

        private void HandleEvent(AttackSceneEndEvent e)
        {
            // The manager exists only while its object is alive, so this guard skips the
            // event-loot refresh when it is not loaded.
            if (LootDeliveryManager.Instance != null)
            {
                switch (e.AttackType) {
                    case AttackType.Event:
                        if (e.DidAttackerWin)
                        {
                            LootDeliveryManager.Instance.FetchEventLoot();
                        }
                        break;
                }
            }
            // All three conditions must hold: a bot attack, a win by the attacker, and a bot
            // target in the cached galaxy object.
            if (e.AttackType == AttackType.Bots && e.DidAttackerWin && ClientCache.AttackCache.CurrentGalaxyObjectType == GalaxyObjectType.Bots)
            {
                CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.WinAttackingBotsPlanet, null);
            } 
        }
	}
}
