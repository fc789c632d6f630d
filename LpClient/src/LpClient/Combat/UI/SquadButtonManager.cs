/*
 * Builds, lays out and drives the row of squad buttons for a battle, one button per dropship
 * portal. AddSquadButtons and AddEventSquadButtons count non-building units per squad number and
 * record each squad's portal in _squadPortalIds, then create buttons either at once or from a
 * coroutine. SquadButtons (keyed by squad number) and _squadPortalIds are used by all later calls,
 * which find buttons by portal id, and ClearButtons empties both at the start of each build. Every
 * press, whether from a button or from code, goes through PressButton, which records the current
 * squad and raises OnButtonPressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using Combat;
using LpClient.GameEvents;
using LpClient.Event;
using UnityEngine;

namespace LpClient.Combat.UI
{
    /// <summary>
    /// Manages creation and activation of squad buttons on the GamePlay screen.
    /// </summary>
    public class SquadButtonManager : MonoBehaviour
    {
        public GameObject Button;
        public GameObject EventSquadButton;
        /// <summary>
        /// Squad number of the last pressed button; ActivateNextSquad looks for the next squad
        /// after this one.
        /// </summary>
        private int _currentSquadNumber;

        /// <summary>
        /// Buttons keyed by squad number; the entry count also sets the x position of the next new
        /// button.
        /// </summary>
        public Dictionary<int, SquadButton> SquadButtons = new Dictionary<int, SquadButton>();
        public int PositionOffset = 150;
        /// <summary>
        /// Maps squad number to the portal (dropship) id its units came from; filled while counting
        /// units and read when creating buttons.
        /// </summary>
        private readonly Dictionary<int, Guid> _squadPortalIds = new Dictionary<int, Guid>();

        public delegate void SquadButtonManagerEvent(Guid portalId, bool isEnabled, bool userPressed);
        /// <summary>
        /// Starts with an empty handler so raising it with no subscribers does not throw.
        /// </summary>
        public event SquadButtonManagerEvent OnButtonPressed = (a, b, c) => {};

        public void AddSquadButtons(UnitCommon[] units, bool displayInRows, Guid[] portalIds)
        {
            var squadUnitCounts = new Dictionary<int, int>(); // <SquadNumber, UnitCount>

            // Clearing first also empties _squadPortalIds, so the Add calls below do not meet keys
            // left from an earlier build.
            ClearButtons();

            foreach (var unit in units)
            {
                if (unit.IsBuilding) // buildings are handled separately
                    continue;

                var portal = ClientCache.OwnBuildings.FirstOrDefault(b => b.Id == unit.DropshipId);

                int squadNumber;

                // When the portal is missing from the cache, the squad number falls back to the
                // 1-based index of the dropship id in portalIds; an id absent from both gives
                // IndexOf -1 + 1 = 0, which becomes a placeholder instead of a button.
                if (portal == null)
                {
                    global::Combat.CombatLog.Error("Could not find portal from ClientCache with id " + unit.DropshipId);

                    squadNumber = portalIds.ToList().IndexOf(unit.DropshipId) + 1;
                }

                else
                {
                    // Cached squad numbers are shifted by one so that they start at 1, keeping 0
                    // for the placeholder case.
                    squadNumber = portal.SquadNumber + 1;
                }

                // The first unit of a squad stores the portal id and starts the count at 1; later
                // units only increment it, so three units from one portal give a count of 3.
                if (squadUnitCounts.ContainsKey(squadNumber))
                    squadUnitCounts[squadNumber]++;

                else
                {
                    _squadPortalIds.Add(squadNumber, unit.DropshipId);
                    squadUnitCounts.Add(squadNumber, 1);
                }
            }

            InstantiateSquadButtons(squadUnitCounts, displayInRows);
        }

        private void InstantiateSquadButtons(Dictionary<int, int> squadUnitCounts, bool displayInRows)
        {
            // Ordering by key places the buttons left to right in squad-number order.
            var orderedSquads = squadUnitCounts.OrderBy(s => s.Key);

            var buttons = new List<GameObject>();

            foreach (var squad in orderedSquads)
            {
                if (squad.Key != 0)
                {
                    GameObject button = InstantiateButton(Button, squad.Key, _squadPortalIds[squad.Key]);
                    buttons.Add(button);

                    ModifyUnitCounter(_squadPortalIds[squad.Key], squad.Value);
                }

                else
                {
                    // Squad 0 gets an empty child object with no SquadButton, so it is not in
                    // SquadButtons and does not shift the positions of later buttons.
                    InstantiatePlaceHolderObject();
                }
            }
           
            RepositionSquadButtons(displayInRows, buttons.ToArray());
        }

        public void AddEventSquadButtons(UnitCommon[] units, Guid[] portalIds, bool displayInRows, bool instantiateSlowly, Action onDone)
        {
            var squadUnitCounts = new Dictionary<int, int>(); // <SquadNumber, UnitCount>

            ClearButtons();

            foreach (var unit in units)
            {
                if (unit.IsBuilding) // buildings are handled separately
                    continue;

                // Event battles take squad numbers only from the 1-based position of the dropship
                // id in portalIds, without using the cache; an unlisted id gives 0.
                int squadNumber = portalIds.ToList().IndexOf(unit.DropshipId) + 1;

                if (squadUnitCounts.ContainsKey(squadNumber))
                    squadUnitCounts[squadNumber]++;

                else
                {
                    _squadPortalIds.Add(squadNumber, unit.DropshipId);
                    squadUnitCounts.Add(squadNumber, 1);
                }
            }

            // The portal map and counts are ready now, but the buttons exist only once the
            // coroutine has run, and onDone reports when they are placed.
            StartCoroutine(InstantiateEventSquadButtons(units, displayInRows, instantiateSlowly, squadUnitCounts, onDone));
        }

        private IEnumerator InstantiateEventSquadButtons(UnitCommon[] units, bool displayInRows, bool instantiateSlowly, 
            Dictionary<int, int> squadUnitCounts, Action onDone)
        {
            // With instantiateSlowly, waits one frame before starting and one after each squad,
            // spreading the work over several frames.
            if (instantiateSlowly)
                yield return null;

            var orderedSquads = squadUnitCounts.OrderBy(s => s.Key);

            var buttons = new List<GameObject>();

            foreach (var squad in orderedSquads)
            {
                if (squad.Key != 0)
                {
                    GameObject button = InstantiateButton(EventSquadButton, squad.Key, _squadPortalIds[squad.Key]);
                    LpClient.Event.EventSquadButton eventSquadButton = button.GetComponent<LpClient.Event.EventSquadButton>();
                    // Gives the event button the units that belong to its own portal.
                    eventSquadButton.DisplayUnits(units.Where(u => u.DropshipId == _squadPortalIds[squad.Key]).ToArray());

                    ModifyUnitCounter(_squadPortalIds[squad.Key], squad.Value);

                    buttons.Add(button);
                }

                else
                {
                    InstantiatePlaceHolderObject();                    
                }

                if (instantiateSlowly)
                    yield return null;
            }

            RepositionSquadButtons(displayInRows, buttons.ToArray());

            onDone();
        }

        private void RepositionSquadButtons(bool displayInRows, GameObject[] squadButtons)
        {
            // Rows are used only when requested and the screen aspect (width/height) is below 1.5:
            // 4:3 = 1.33 qualifies, 16:9 = 1.78 does not.
            displayInRows = displayInRows && ForceSettingBasedOnScreenAspectRatio();

            // With four or five buttons, buttons 3 and 4 move PositionOffset above buttons 0 and 1
            // to form a second row; any button past index 4 keeps its horizontal place.
            if (displayInRows && squadButtons.Length > 3)
            {
                for (var i = 0; i < squadButtons.Length; i++)
                {
                    if (i == 3)
                        squadButtons[i].transform.localPosition = squadButtons[0].transform.localPosition + new Vector3(0, PositionOffset, 0);

                    if (i == 4)
                        squadButtons[i].transform.localPosition = squadButtons[1].transform.localPosition + new Vector3(0, PositionOffset, 0);
                }
            }
        }

        private bool ForceSettingBasedOnScreenAspectRatio()
        {
            float ar = Camera.main.aspect;
            return ar < 1.50f;
        }

        private void InstantiatePlaceHolderObject()
        {
            var ph = new GameObject();
            ph.transform.parent = transform;
            ph.name = "Placeholder";
        }

        public void ActivateAndPressFirstButton()
        {
            // Picks the lowest squad number in _squadPortalIds; First throws if no squads have
            // been added.
            var orderedSquads = _squadPortalIds.OrderBy(s => s.Key);

            KeyValuePair<int, Guid> first = orderedSquads.First();

            var squadButton = GetButton(first.Value);
            squadButton.Activate();
            PressButton(squadButton.PortalId, true, false);
        }

        public void ActivateNextSquad(Guid[] notDeployedPortalIds)
        {
            if (notDeployedPortalIds.Length == 0)
                return;

            // Each pair is wrapped in ReferenceKeyValuePair so that FirstOrDefault below can yield
            // null when nothing matches, which a KeyValuePair struct cannot.
            var orderedSquads = _squadPortalIds.Where(s => notDeployedPortalIds.Contains(s.Value)).OrderBy(s => s.Key).Select(s => new ReferenceKeyValuePair<int, Guid>(s.Key,s.Value));

            // first get the one which is the next squad if it exists
            ReferenceKeyValuePair<int, Guid> squadInfo = orderedSquads.Where(s => s.Key > _currentSquadNumber).FirstOrDefault();

            // Example: with current squad 2 and undeployed squads 1 and 4, squad 4 is chosen; with
            // current squad 4 and undeployed squads 1 and 3, the search wraps to squad 1.
            if (squadInfo == null)
            {
                // get the first one, since we didnt find a squad after the current squad
                squadInfo = orderedSquads.First();
            }

            var squadButton = GetButton(squadInfo.Value);
            squadButton.Activate();
            PressButton(squadButton.PortalId, true, false);
        }

        public void PressButton(Guid portalId, bool isEnabled, bool userPressed)
        {
            var buttonManager = GetButton(portalId);
            // Set before the event is raised so handlers and the next ActivateNextSquad call see
            // the new current squad.
            _currentSquadNumber = buttonManager.SquadNumber;

            OnButtonPressed(portalId, isEnabled, userPressed);
        }

        private GameObject InstantiateButton(GameObject prefab, int squadNumber, Guid portalId)
        {
            var button = (GameObject)Instantiate(prefab);
            button.transform.parent = transform;
            // x comes from the number of buttons already registered: the third button gets 2 * 150
            // = 300 with the default offset.
            button.transform.localPosition = new Vector3(SquadButtons.Count * PositionOffset, 0, 0);
            button.name = "SquadButton" + squadNumber;
            button.transform.localScale = new Vector3(1,1,1);

            var squadButton = button.GetComponent<SquadButton>();

            squadButton.Initialize(squadNumber, portalId);

            // Clicks on the button itself arrive here with userPressed true.
            squadButton.OnButtonPressed += isEnabled => PressButton(squadButton.PortalId, isEnabled, true);

            // Each new button starts deactivated until it is activated or pressed.
            SolveButtonSpriteNames(squadButton, squadNumber);

            // A duplicate squad number only logs a warning; that button object still exists and is
            // returned, but it cannot be found through SquadButtons.
            try
            {
                SquadButtons.Add(squadNumber, squadButton);
            }
            catch (ArgumentException)
            {
                global::Combat.CombatLog.Warning("Already exists as squad button: " + squadNumber);
            }

            return button;
        }

        private void SolveButtonSpriteNames(SquadButton buttonScript, int squadNumber)
        {
            buttonScript.SetSquadNumber(squadNumber);
            buttonScript.Deactivate();
        }

        public void ModifyUnitCounter(Guid portalId, int unitCount)
        {
            SquadButton button = GetButton(portalId);
            // Adds a delta, so negative values lower the count; ArmySpawnerComponent passes -1.
            button.UnitCount += unitCount;
        }

        public void SetUnitCounter(Guid portalId, int unitCount)
        {
            SquadButton button = GetButton(portalId);
            button.UnitCount = unitCount;
        }

        public void DisableAll()
        {
            foreach (KeyValuePair<int, SquadButton> squadButton in SquadButtons)
            {
                squadButton.Value.Disable();
            }
        }

        public void Deactivate(Guid portalId)
        {
            SquadButton button = GetButton(portalId);
            button.Deactivate();
        }

        public void Stop(Guid portalId)
        {
            SquadButton button = GetButton(portalId);
            button.Disable();
        }

        public void ClearButtons()
        {
            foreach (KeyValuePair<int, SquadButton> sb in SquadButtons)
            {
                // Destroys the SquadButton components, then every child object, placeholders
                // included; Unity carries out these destructions at the end of the frame, while
                // the dictionaries are emptied at once.
                Destroy(sb.Value);
            }

            foreach (Transform t in transform)
            {
                Destroy(t.gameObject);
            }

            SquadButtons.Clear();
            _squadPortalIds.Clear();
        }

        private SquadButton GetButton(Guid portalId)
        {
            // Linear search by portal id; First throws InvalidOperationException when no button
            // has that portal.
            var squadComponent = SquadButtons.First(s => s.Value.PortalId == portalId);

            return squadComponent.Value;
        }
    }
}
