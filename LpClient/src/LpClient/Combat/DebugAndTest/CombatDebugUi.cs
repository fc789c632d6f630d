/*
 * Debug panel that collects a bots layout id, boon level, planet level and a unit selection from
 * UI widgets, and on the start button builds a PlayerAttackStartCommon and raises
 * OnBattleStartLoaded with it. The three Set methods copy label text into private fields that
 * HandleStartButton reads, so until one is called its field keeps its default: null layout id,
 * boon level 0, planet level 1. Unit choices load from ChooseUnitUi on enable and save on disable,
 * and a successful start hides the panel, which runs that save.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Common;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.UI;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class CombatDebugUi : MonoBehaviour
    {
        public GenericButton StartButton;
        public ChooseUnitUi ChooseUnitUi;
        public UILabel BotsNumberLabel;
        public UILabel BoonLevelLabel;
        public UILabel PlanetLevelLabel;
        public UIInput LayoutIdInput;

        public delegate void BattleDataEvent(PlayerAttackStartCommon battleStart);

        /// <summary>
        /// Starts with an empty handler so raising the event with no subscribers does not throw.
        /// </summary>
        public event BattleDataEvent OnBattleStartLoaded = battleStart => { };

        private string _botsLayoutId;
        private byte _boonLevel;
        private int _planetLevel = 1;


        private void OnEnable()
        {
            // Subscribed on every enable and removed in OnDisable, so at most one handler
            // is attached and one press starts one attack.
            StartButton.OnButtonPressed += HandleStartButton;
            ChooseUnitUi.Load();
        }

        private void OnDisable()
        {
            StartButton.OnButtonPressed -= HandleStartButton;
            ChooseUnitUi.Save();
        }

        public void ShowUi()
        {
            gameObject.SetActive(true);
        }

        public void HideUi()
        {
            gameObject.SetActive(false);
        }

        public void SetBotsLayoutNumber()
        {
            _botsLayoutId = BotsNumberLabel.text;
        }

        public void SetBoonLevel()
        {
            // byte.Parse throws on text that is not a whole number from 0 to 255, and the previous
            // level then stays in place.
            _boonLevel = byte.Parse(BoonLevelLabel.text);
        }

        public void SetPlanetLevel()
        {
            _planetLevel = int.Parse(PlanetLevelLabel.text);
        }

        private void HandleStartButton()
        {
            var validBotsLayout = CheckBotsLayoutValid(_botsLayoutId);
            var validUnits = CheckUnits();

            if (validBotsLayout && validUnits)
            {
                // Reached only when the layout id matched an entry in Conf's bots layouts and at
                // least one unit is chosen.
                var buildings = LayoutLoader.LoadBotsBuildings(_botsLayoutId);
                var units = ChooseUnitUi.Units;

                var playerAttackStart = new PlayerAttackStartCommon
                {
                    AttackId = Guid.NewGuid(),
                    BoonLevel = _boonLevel,
                    BuildingCommons = buildings,
                    Units = units,
                    PlanetLevel = _planetLevel
                };

                OnBattleStartLoaded(playerAttackStart);

                HideUi();
            }
        }

        private bool CheckBotsLayoutValid(string layoutId)
        {
            try
            {
                // First throws when no layout's Id or HumanId equals the id; the catch turns that,
                // and any other exception raised during the search, into false.
                Conf.Instance.BotsConstant.BotsLayouts.First(l => l.Layout.Id.Equals(layoutId) || l.Layout.HumanId.Equals(layoutId));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CheckUnits()
        {
            if (ChooseUnitUi.UnitCount > 0)
            {
                return true;
            }

            return false;
        }
    }
}
