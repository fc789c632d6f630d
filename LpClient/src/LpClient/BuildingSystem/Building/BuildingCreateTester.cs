/*
 * Test setup that, once the configuration loader reports completion, fills the client cache with
 * ten level-1 town halls and hands them to BuildingManager to spawn. The own player's color is set
 * to red before loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.Network;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    /// <summary>
    /// Component for testing. Creates a row of test buildings.
    /// Dependencies are BuildingManager and ConfigurationLoader.
    /// </summary>
	public class BuildingCreateTester : MonoBehaviour 
    {
        public ConfigurationLoader Loader;
        
        private void Start()
        {
            Loader.LoadCustomConfig();

            //when the configuration is done loading, instantiate the buildings
            Loader.OnConfigLoaded += (bool success) =>
                {
                    var buildings = new List<BuildingCommon>();
                    for (int i = 0; i < 10; i++)
                    {
                        // Each building gets a fresh Guid and an X position of i*5, so the row
                        // runs from 0 to 45, and none starts out upgrading.
                        buildings.Add(new BuildingCommon()
                            {
                                Level = 1,
                                Type = (byte)BuildingType.TownHall,
                                IsUpgrading = false,
                                Id = Guid.NewGuid(),
                                PositionX = i * 5,
                                UpdateTimeStamp = DateTime.UtcNow,
                            });
                    }

                    ClientCache.OwnBuildings = buildings;
                    ClientCache.OwnPlayer.Color = (int)CommonData.TypeEnums.ColorSet.Red;

                    // The buildings are passed as an array copy of the cached list, with a
                    // completion callback that does nothing.
                    BuildingManager.instance.LoadBuildings(buildings.ToArray(), () => { }, false);
                };
        }
	}
}
