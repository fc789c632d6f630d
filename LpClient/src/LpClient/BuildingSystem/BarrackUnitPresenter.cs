/*
 * Shows the units trained at one barrack as a grid of still unit models, and labels its squad with
 * a Roman numeral. In the Prepare state, enabling the component subscribes it to
 * UnitTrainedManager under its building id. If that id is still empty, it first waits for the
 * building's server data. Each change notification destroys every child of UnitContainer and
 * respawns one prefab per trained unit, laid out row by row. The id used to subscribe is kept in
 * _portalId, so the same id is used to unsubscribe on disable or destroy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.BuildingSystem.Building;
using LpClient.GameState;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.BuildingSystem
{
    public class BarrackUnitPresenter : MonoBehaviour
    {
        /// <summary>
        /// Units per grid row; it must be above zero, since UpdateUnits divides the unit index by
        /// it and zero throws DivideByZeroException.
        /// </summary>
        [Header("Setting")] public int ColumnCount;
        /// <summary>
        /// Vertical spacing between rows here and horizontal spacing between columns below, in
        /// world units added to UnitContainer's position.
        /// </summary>
        public float CellHeight;
        public float CellWidth;
        /// <summary>
        /// Prefab for UnitType.AntiShield, registered in Awake with the other unit prefabs although
        /// it sits under the Setting header.
        /// </summary>
        public GameObject AntiShield;

        [Header("Prefabs")] public GameObject Fighter;
        public GameObject FixBot;
        public GameObject Rocketeer;
        public GameObject Sniper;
        /// <summary>
        /// Text mesh that UpdateSquadNumberText fills with a Roman numeral.
        /// </summary>
        public TextMesh SquadNumberText;
        public GameObject Stealth;
        public GameObject Tank;
        public GameObject TeslaGuy;

        private BuildingProperties _properties;

        /// <summary>
        /// Maps each unit type to its prefab; it is filled once in Awake, and Spawn ignores any
        /// type missing from it.
        /// </summary>
        private readonly Dictionary<UnitType, GameObject> _prefabs = new Dictionary<UnitType, GameObject>();
        /// <summary>
        /// Id used when unsubscribing. It starts as a fresh random Guid and is overwritten with the
        /// building id when the listener is registered, so after registration OnDisable and
        /// OnDestroy pass that building id.
        /// </summary>
        private Guid _portalId = Guid.NewGuid();

        /// <summary>
        /// Parent of all spawned units and origin of the grid; ClearSpawnedUnits destroys every
        /// direct child of it.
        /// </summary>
        [Header("Container")] public Transform UnitContainer;

        #region MonoBehaviour callbacks

        private void Awake()
        {
            // Each UnitType is added once; a repeated key would make Dictionary.Add throw.
            _prefabs.Add(UnitType.Fighter, Fighter);
            _prefabs.Add(UnitType.Tank, Tank);
            _prefabs.Add(UnitType.Sniper, Sniper);
            _prefabs.Add(UnitType.TeslaGuy, TeslaGuy);
            _prefabs.Add(UnitType.Rocketeer, Rocketeer);
            _prefabs.Add(UnitType.AntiShield, AntiShield);
            _prefabs.Add(UnitType.Stealth, Stealth);
            _prefabs.Add(UnitType.FixBot, FixBot);
        }

        /// <summary>
        /// Called when the object becomes enabled and active.
        /// </summary>
        private void OnEnable()
        {
            // Subscriptions are only set up in the Prepare state; in other states nothing is
            // registered or spawned here.
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Prepare)
            {
                _properties = GetComponent<BuildingProperties>();
                // An empty id means the building has not yet received its server data, so
                // registration waits for OnInitializedWithServerData instead of subscribing under
                // an empty id.
                if (_properties.BuildingCommon.Id == Guid.Empty)
                {
                    _properties.OnInitializedWithServerData += RegisterChangeListener;
                }
                else
                {
                    RegisterChangeListener();
                }
            }
        }

        /// <summary>
        /// This function is called when the behaviour becomes disabled or inactive.
        /// </summary>
        private void OnDisable()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Prepare)
            {
                // Only disables in Prepare unsubscribe here; OnDestroy unsubscribes regardless of
                // state.
                UnRegisterChangeListener();
            }
        }

        /// <summary>
        /// This function is called when the MonoBehaviour will be destroyed.
        /// </summary>
        private void OnDestroy()
        {
            UnRegisterChangeListener();
        }

        #endregion

        private void RegisterChangeListener()
        {
            // Draws the current units first, then subscribes so that later changes redraw them.
            UpdateUnits();
            UnitTrainedManager.Instance.RegisterTrainedChangeListener(_properties.BuildingCommon.Id, UpdateUnits);
            // Remembered so that unsubscribing uses the same id the listener was registered under.
            _portalId = _properties.BuildingCommon.Id;
        }

        private void UnRegisterChangeListener()
        {
            UnitTrainedManager.Instance.UnRegisterTrainedChangeListener(_portalId, UpdateUnits);
        }


        private void UpdateUnits()
        {
            // Pulls the latest trained list for this building and rebuilds the grid from it; this
            // overload is the callback handed to UnitTrainedManager.
            UpdateUnits(UnitTrainedManager.Instance.GetTrainedUnits(_properties.BuildingCommon.Id));
        }

        private void UpdateUnits(List<UnitCommon> units)
        {
            // Existing models are cleared first, so each call draws the full list from scratch
            // rather than adding to it.
            ClearSpawnedUnits();
            for (int index = 0; index < units.Count; index++)
            {
                // Fills rows left to right. With ColumnCount 3, index 4 gives column 1 and row 1,
                // so the unit sits CellWidth to the right of and CellHeight above the container
                // position.
                var xCount = index % ColumnCount;
                var yCount = index / ColumnCount;

                var xOffset = xCount * CellWidth;
                var yOffset = yCount * CellHeight;
                float xPos = UnitContainer.position.x + xOffset;
                float yPos = UnitContainer.position.y + yOffset;
                // All units share the container's z.
                float zPos = UnitContainer.position.z;
                Spawn((UnitType)units[index].Type, new Vector3(xPos, yPos, zPos));
            }
        }


        /// <summary>
        /// Parallel to RomanDigits and sorted ascending. It includes the subtractive pairs such as
        /// 4 and 900, so the greedy scan in Roman needs no special cases.
        /// </summary>
        private static readonly int[] DigitsValues= new int[] { 1, 4, 5, 9, 10, 40, 50, 90, 100, 400, 500, 900, 1000 };
        private static readonly string[] RomanDigits = new string[] { "I", "IV", "V", "IX", "X", "XL", "L", "XC", "C", "CD", "D", "CM", "M" };


        public void UpdateSquadNumberText(int squadNumber)
        {
            // Squad numbers are zero-based, so squad 0 is shown as I.
            SquadNumberText.text = Roman(squadNumber + 1);
        }

        /// <summary>
        /// Convert a number to its roman representation. 
        /// </summary>
        /// <param name="number">The number, which has to be converted to roman number letters</param>
        /// <returns></returns>
        public static string Roman(int number)
        {
            // Greedy conversion: each pass appends the largest symbol whose value fits in what
            // remains. For 14, X leaves 4, then IV leaves 0, giving XIV. Zero or negative input
            // skips the loop and returns an empty string.
            var stringBuilder = new StringBuilder();
            while (number > 0)
            {
                for (int possibleDigitIndex = DigitsValues.Length - 1;
                    possibleDigitIndex >= 0;
                    possibleDigitIndex--)
                {
                    // True when the value fits in the remainder; scanning from the highest index
                    // picks the largest such value.
                    if ((number / DigitsValues[possibleDigitIndex]) >= 1)
                    {
                        number -= DigitsValues[possibleDigitIndex];
                        stringBuilder.Append(RomanDigits[possibleDigitIndex]);
                        break;
                    }
                }
            }
            return stringBuilder.ToString();
        }


        private void Spawn(UnitType type, Vector3 location)
        {
            if (_prefabs.ContainsKey(type))
            {
                // Placed at the computed grid cell with no rotation, then parented under
                // UnitContainer so that ClearSpawnedUnits finds it on the next rebuild.
                var g = Instantiate(_prefabs[type], location, Quaternion.identity);
                g.transform.parent = UnitContainer;
                var anim = g.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    // The animator is switched off so the displayed units stay still.
                    anim.enabled = false;
                }
            }
        }

        private void ClearSpawnedUnits()
        {
            if (UnitContainer != null)
            {
                // Children are gathered before any are destroyed, inactive ones included, and the
                // container itself is skipped in case the helper returns it.
                var childrenDic = UnitContainer.GetDirectChildrenIncludeInactive();
                foreach (Transform child in childrenDic)
                {
                    if (child != null && child != UnitContainer)
                    {
                        // Unity destroys the object at the end of the frame, so the old models
                        // still exist while UpdateUnits spawns the new ones in the same call.
                        Destroy(child.gameObject);
                    }
                }
            }
        }
    }
}
