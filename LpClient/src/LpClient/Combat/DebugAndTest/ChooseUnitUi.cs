/*
 * Debug screen for building test squads before a combat. It holds five SquadDebugData entries, and
 * CurrentSquadNumber picks the one that ChooseUnitButton reads and edits. Units expands every
 * squad's per-type counts into single UnitCommon records, and Portals makes one BuildingCommon per
 * squad with a matching id. Load restores each squad and then appends the portals to
 * ClientCache.OwnBuildings, while Save writes each squad back. Update refreshes the count and
 * limit labels every frame.
 */
namespace LpClient.Combat.DebugAndTest
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CommonData.EntityCommons;

    using LpClient.BuildingSystem.UI;
    using LpClient.GameEvents;

    using UnityEngine;

    #endregion

    public class ChooseUnitUi : MonoBehaviour
    {
        public UILabel CountLabel;
        public UILabel LimitLabel;
        public AutoFadeText LimitReachedWarning;

        /// <summary>
        /// Index into Squads; it must stay between 0 and 4, or reads of the current squad throw.
        /// </summary>
        public int CurrentSquadNumber;


        /// <summary>
        /// Five entries, built with arguments 0 to 4.
        /// </summary>
        public List<SquadDebugData> Squads = new List<SquadDebugData>
                                              {
                                                      new SquadDebugData(0),
                                                      new SquadDebugData(1),
                                                      new SquadDebugData(2),
                                                      new SquadDebugData(3),
                                                      new SquadDebugData(4)
                                              };

        public int UnitCount
        {
            get
            {
                // Total over all five squads, not only the current one.
                return this.Squads.Sum(data => data.GetTotalCount());
            }
        }

        public UnitCommon[] Units
        {
            get
            {
                // A new list is built on every read, so each read makes new Guids for the same
                // units.
                var units = new List<UnitCommon>();
                foreach (SquadDebugData squad in this.Squads)
                {
                    foreach (var pair in squad.SquadUnits)
                    {
                        // Each count becomes that many units; for example, a pair with value 3
                        // yields three units of that type.
                        for (int i = 0; i < pair.Value; i++)
                        {
                            // Type and level are stored as bytes. DropshipId is set to the squad's
                            // BuildingId, which ties each unit to the portal made for its squad.
                            var unit = new UnitCommon
                                           {
                                               Id = Guid.NewGuid(),
                                               Type = (byte)pair.Key,
                                               Level =
                                                       (byte)
                                                       squad.GetUnitTypeLevel(pair.Key),
                                               DropshipId = squad.BuildingId
                                           };
                            units.Add(unit);
                        }
                    }
                }

                return units.ToArray();
            }
        }

        public BuildingCommon[] Portals
        {
            get
            {
                var portals = new List<BuildingCommon>();
                foreach (SquadDebugData squad in this.Squads)
                {
                    // One portal per squad, whether or not the squad has units; its Id matches the
                    // DropshipId of that squad's units.
                    var building = new BuildingCommon { Id = squad.BuildingId, SquadNumber = squad.SquadNumber };
                    portals.Add(building);
                }

                return portals.ToArray();
            }
        }

        #region Methods

        public void Load()
        {
            // Squads are restored before the portals are added.
            foreach (SquadDebugData squadDebugData in this.Squads)
            {
                squadDebugData.Load();
            }

            // AddRange appends without looking for existing entries, so each call adds another set
            // of five portals.
            ClientCache.OwnBuildings.AddRange(this.Portals);
        }

        public void Save()
        {
            foreach (SquadDebugData squadDebugData in this.Squads)
            {
                squadDebugData.Save();
            }
        }

        public void TurnOn(Guid buildingId, int squadNumber)
        {
            // The squad number is set before activation, so any button enabled by this activation
            // reads the new squad in its OnEnable.
            this.CurrentSquadNumber = squadNumber;
            this.gameObject.SetActive(true);
        }

        public float UnitLimit
        {
            // A fixed limit of 15, which LimitLabel shows as "15".
            get { return 15f; }
        }

        public void SetLevel(CommonData.TypeEnums.UnitType type, int level)
        {
            // The level is applied to the type in all five squads, not only the current one.
            foreach (SquadDebugData squadDebugData in this.Squads)
            {
                squadDebugData.SetUnitTypeLevel(type, level);
            }
        }

        #endregion

        public int CurrentAmountFilled
        {
            // Indexes Squads directly, so this throws when CurrentSquadNumber is outside 0 to 4.
            get { return this.Squads[this.CurrentSquadNumber].GetFillingAmount(); }
        }

        private void Update()
        {
            // Rewritten every frame, so the labels follow edits without any event wiring.
            this.CountLabel.text = this.CurrentAmountFilled.ToString();
            this.LimitLabel.text = this.UnitLimit.ToString();
        }
    }
}
