namespace LpClient.GameEvents.Subscribers
{
    using CommonData;
    using CommonData.DataInterchangeSerialized;
    using CommonData.EntityCommons;
    using CommonData.EntityCommons.AllianceCommons;
    using CommonData.EntityCommons.AssetCommons;
    using CommonData.EntityCommons.ChestCommons;
    using CommonData.EventObjects;
    using CommonData.SharedDataInterfaces;
    using CommonData.TypeEnums;
    using CommonData.TypeEnums.Artifacts;
    using CommonData.Utility;
    using Common.Constants;
    using Common.Constants.Ships;
    using Common.Interface;
    using Common.Logic;
    using GameEvents;
    using Communication;
    using GameEvents.InheritedGameEvents;
    using GUI;
    using LpClient.Alliance;
    using LpClient.ArmorySystem;
    using LpClient.ArmorySystem.WorkshopSystem;
    using LpClient.GameState;
    using LpClient.GameSystems;
    using LpClient.Localization;
    using LpClient.Notification;
    using LpClient.Utility;
    using LpClient.Utility.Generic;
    using RequestAggregator;
    using ShipData.Assembler;
    using SpaceShooter;
    using UIRevamped;
    using UIRevamped.UiSpawner;
    using UnityEngine;

    /// <summary>
    /// Shows gem-spending and compensation confirmation popups in response to game events.
    /// </summary>
    public class SpendGemUISubscriber : MonoBehaviour
    {
        private SpendGemDisplayer _spendGemDisplayer;
        private SpendGemCompensateDisplayer _compensateDisplayer;

        /// <summary>
        /// Popup is spawned on first use and reused afterwards; Unity's null check also respawns it
        /// after destruction.
        /// </summary>
        private SpendGemDisplayer SpendGemDisplayer
        {
            get
            {
                if (_spendGemDisplayer == null)
                {
                    var go = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SpendGemDisplayer>();
                    _spendGemDisplayer = go.GetComponent<SpendGemDisplayer>();
                }

                return _spendGemDisplayer;
            }
        }

        private SpendGemCompensateDisplayer CompensateDisplayer
        {
            get
            {
                if (_compensateDisplayer == null)
                {
                    var go = SingletonMonoBehaviourSimple<UiSpawner>.Instance.Spawn<SpendGemCompensateDisplayer>();
                    _compensateDisplayer = go.GetComponent<SpendGemCompensateDisplayer>();
                }

                return _compensateDisplayer;
            }
        }

        /// <summary>
        /// Listeners are tied to enable/disable, so no popups are shown while this object is
        /// inactive.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<ShowSpendGemPopupEvent>(HandleEvent);
            Events.AddListener<ShowCompensatePopupEvent>(HandleEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<ShowSpendGemPopupEvent>(HandleEvent);
            Events.RemoveListener<ShowCompensatePopupEvent>(HandleEvent);
        }

        private void HandleEvent(ShowSpendGemPopupEvent e)
        {
            // The caller's callback runs before the popup hides; an exception in it leaves the
            // popup open.
            SpendGemDisplayer.Display(e.Message, e.Amount, () =>
            {
                e.CallBack();
                SpendGemDisplayer.SetState(false);
            });
        }

        private void HandleEvent(ShowCompensatePopupEvent e)
        {
            // Same confirm-then-hide order as the spend popup, with the missing resources passed
            // through for display.
            CompensateDisplayer.DisplayUpgradeConfirm(e.ResourceMissing, e.Message, e.Amount, () =>
            {
                e.CallBack();
                CompensateDisplayer.SetState(false);
            });
        }
    }
}
