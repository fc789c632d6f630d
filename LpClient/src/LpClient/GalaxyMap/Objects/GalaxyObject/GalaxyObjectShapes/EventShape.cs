/*
 * Drives how an event object looks and behaves on the galaxy map. Awake fills the inherited
 * GraphicsTable from Graphics, keyed by EventSubType. Each update hook first runs the base version
 * and then adds event layout: a camera-scaled info container, a centred name, player slots sized
 * from the sub-type config, and a placed timer and health bar. Once an event is done and should be
 * shown, the timer is skipped. UpdateCustom stops the animator and spawns the win or lose graphics
 * when the cached event data arrives. Interaction then offers only the info button, with no
 * scouting.
 */
using System;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.GUI.Generic.AutoScripts;
using LpClient.UIRevamped.EventInfo;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class EventShape : SubTypeDependentShape
    {
        /// <summary>
        /// Local offset that UpdateName applies to the name label after the base class has placed
        /// it.
        /// </summary>
        private static readonly Vector3 NameTextTransformPosition = new Vector3(0.0f, 0.8f, 0.0f);

        [Header("Graphics Settings")]
        public EventGraphics[] Graphics;
        [Header("Type Specific Settings")]
        public Vector3 HealthBarPosition;
        public Vector3 HealthBarRotation;
        public Vector3 HealthBarScale;
        public Vector3 TimerPosition;
        public Vector3 TimerRotation;
        public Vector3 TimerScale;
        /// <summary>
        /// Win and lose prefabs per sub type. UpdateCustom uses the first entry whose SubType
        /// equals the object's sub type. If no entry matches, no completion graphics are spawned.
        /// </summary>
        public EventDoneGraphics[] DoneGraphics;

        [Header("Interactive UI Panels")]
        public GameObject EventInfoContainer;

        [Serializable]
        public class EventGraphics : TypeGraphics<EventSubType>
        {
        }

        [Serializable]
        public class EventDoneGraphics
        {
            public EventSubType SubType;
            public GameObject WinState;
            public GameObject LoseState;
        }

        public override GalaxyObjectType Type
        {
            get
            {
                return GalaxyObjectType.Event;
            }
        }
        /// <summary>
        /// After the base handling, spawns the event info panel from EventInfoContainer and hands
        /// it the clicked button and the selected object.
        /// </summary>
        public override void HandleInfoButtonOnClick(GenericWorldSpaceButton caller, GalaxyObject selectedObject)
        {
            base.HandleInfoButtonOnClick(caller, selectedObject);
            var eventInfoDisplayerRevamped =
                SpawnUi( EventInfoContainer).GetComponent<EventInfoDisplayerRevamped>();
            eventInfoDisplayerRevamped.Caller = caller;
            eventInfoDisplayerRevamped.Display(selectedObject);
        }
        protected override void Awake()
        {
            base.Awake();
            GraphicsTable = this.FillTypeGraphicsTable<EventSubType>(Graphics);
        }

        public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
        {
            base.UpdateType(view, type);

            // The info container keeps its size relative to camera zoom but is neither
            // auto-centred nor faded.
            view.InfoContainer.GetComponent<AutoCenterMeshes>().enabled = false;
            view.InfoContainer.GetComponent<ScaleWithCamera>().enabled = true;
            view.InfoContainer.GetComponent<FadeWithCamera>().enabled = false;

            view.IndicatorGraphics.GetComponent<ScaleWithCamera>().LerpPosition = true;
            // Turns on eased positioning for the indicator and gives it the offset (0, 0.25, 0)
            // along with its current local position.
            view.IndicatorGraphics.GetComponent<ScaleWithCamera>()
                .SetPosition(new Vector3(0.0f, 0.25f, 0), view.IndicatorGraphics.transform.localPosition);
        }

        public override void UpdateName(GalaxyObject view, string objectName)
        {
            base.UpdateName(view, objectName);
            view.NameText.transform.localPosition = NameTextTransformPosition;

            view.NameText.anchor = TextAnchor.MiddleCenter;
            // The shadow gets the same anchor so it stays aligned under the centred name.
            view.NameTextShadow.anchor = TextAnchor.MiddleCenter;
        }

        public override void UpdateTargetId(GalaxyObject view, Guid targetId)
        {
            base.UpdateTargetId(view, targetId);
            // The stored sub type byte is cast to EventSubType to look up its config.
            // InstanceMaxPlayerCount from that config sets how many player slots are created.
            var eventSubTypeConstant = Common.Constants.Conf.Instance.GetEventSubTypeConstant((EventSubType)view.Data.SubType);
            view.EventSlotManager.InitializeSlots(eventSubTypeConstant.InstanceMaxPlayerCount);

            // The timer is only set up for events that are not done and shown; done events show
            // completion graphics from UpdateCustom instead.
            if (!view.Data.IsEventDoneAndShouldBeShown)
            {
                view.ToggleEventTimer(true);
                view.EventTimerMapState.transform.localPosition = TimerPosition;
                view.EventTimerMapState.transform.localScale = TimerScale;
                view.EventTimerMapState.transform.localRotation = Quaternion.Euler(TimerRotation);
                view.EventTimerMapState.SetUpTimer(targetId);
            }

            // The health bar is set up in both cases, and the done flag is passed along so the bar
            // can reflect a finished event.
            view.ToggleEventHealthBar(true);
            view.EventHealthBar.transform.localPosition = HealthBarPosition;
            view.EventHealthBar.transform.localScale = HealthBarScale;
            view.EventHealthBar.transform.localRotation = Quaternion.Euler(HealthBarRotation);
            view.EventHealthBar.SetUpHealthBar(targetId, (EventSubType) view.Data.SubType,
                view.Data.IsEventDoneAndShouldBeShown);
        }

        public override void UpdateCustom(GalaxyObject view, byte custom)
        {
            base.UpdateCustom(view, custom);

            // Only done events get completion graphics, so every other event leaves after the base
            // update.
            if (!view.Data.IsEventDoneAndShouldBeShown)
            {
                return;
            }

            view.Animator.enabled = false;

            foreach (var doneGraphics in DoneGraphics)
            {
                if ((byte) doneGraphics.SubType != view.Data.SubType)
                {
                    continue;
                }

                // The local copy gives the callback its own variable to capture for this entry.
                var graphics = doneGraphics;
                var eventCache = ClientCache.EventCache.GetEventDataCache(view.Data.TargetId);
                // GetEventCommon takes a callback, so the graphics are spawned when the event data
                // is delivered. For example, IsWon true spawns WinState and false spawns
                // LoseState.
                eventCache.GetEventCommon(eventCommon => { SetUpEventCompletionState(view, graphics, eventCommon.IsWon); });
                // Only the first matching entry is used.
                break;
            }
        }

        private void SetUpEventCompletionState(GalaxyObject view, EventDoneGraphics eventDoneGraphics, bool eventWon)
        {
            SpawnOverridenGraphics(view, eventWon ? eventDoneGraphics.WinState : eventDoneGraphics.LoseState);
        }

        public override void HandleInteraction(GalaxyObject view, GalaxyObjectActions interaction)
        {
            base.HandleInteraction(view, interaction);

            interaction.InfoButton.gameObject.SetActive(true);

            // Scouting is offered only while the event is still running; the info button is shown
            // either way.
            if (!view.Data.IsEventDoneAndShouldBeShown)
            {
                interaction.EnableScoutInteraction();
            }
        }
    }
}
