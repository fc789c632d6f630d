/*
 * Shows the gem-spend and resource-compensation confirmation popups when their events fire. Each
 * popup displayer is spawned through UiSpawner on first use and cached in a field. Listeners are
 * added in OnEnable and removed in OnDisable, so popups open only while the component is enabled.
 * On confirmation, the event's callback runs first and then the popup is hidden.
 */
namespace LpClient.GameEvents.Subscribers
{
    using CommonData;
    using CommonData.EntityCommons;
    using CommonData.SharedDataInterfaces;
    using CommonData.TypeEnums;
    using Common.Constants;
    using Common.Logic;
    using GameEvents;
    using GameEvents.InheritedGameEvents;
    using GUI;
    using LpClient.Alliance;
    using LpClient.GameState;
    using LpClient.GameSystems;
    using LpClient.Localization;
    using LpClient.Utility;
    using LpClient.Utility.Generic;
    using RequestAggregator;
    using UIRevamped;
    using UIRevamped.UiSpawner;
    using UnityEngine;

    public class SpendGemUISubscriber : MonoBehaviour
    {
        private SpendGemDisplayer _spendGemDisplayer;
        private SpendGemCompensateDisplayer _compensateDisplayer;

        private SpendGemDisplayer SpendGemDisplayer
        {
            get
            {
                // Unity's null check is also true for a destroyed object, so a destroyed displayer
                // is spawned again on next access.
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
            // The displayer shows the event's message and gem amount, and takes a confirm action.
            SpendGemDisplayer.Display(e.Message, e.Amount, () =>
            {
                // The event's callback runs before the popup is hidden. The property returns the
                // cached displayer here rather than spawning a new one.
                e.CallBack();
                SpendGemDisplayer.SetState(false);
            });
        }

        private void HandleEvent(ShowCompensatePopupEvent e)
        {
            // Also passes the missing resources, so the popup can show what the gems make up for.
            CompensateDisplayer.DisplayUpgradeConfirm(e.ResourceMissing, e.Message, e.Amount, () =>
            {
                e.CallBack();
                CompensateDisplayer.SetState(false);
            });
        }
    }
}
