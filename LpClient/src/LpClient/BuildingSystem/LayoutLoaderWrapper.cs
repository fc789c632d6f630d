/*
 * Loads the bot buildings for the currently selected galaxy object. An overseer target uses the
 * layout for the current campaign step, loaded with the flag set. Any other target uses the bots
 * layout looked up by its target id, loaded with the flag cleared. The layout id is fetched only
 * for the debug log.
 */
using Combat;
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.GameSystems.Campaign;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.BuildingSystem
{
    public class LayoutLoaderWrapper
    {
        public static BuildingCommon[] LoadBotsBuildingsFromCurrentSelectedGalaxyObject()
        {
            NewGalaxyObjectCommon common = ClientCache.CurrentSelectedNewGalaxyObjectCommon;

            if (CampaignCache.IsOverseer(common))
            {
                BuildingLayoutConstant[] layouts = Singleton<BotsLayoutManager>.Instance.GetOverseerLayout(CampaignCache.CurrentCampaignStep);
                System.Guid layoutId = Singleton<BotsLayoutManager>.Instance.GetOverseerLayoutId(CampaignCache.CurrentCampaignStep);

                CombatLog.Debug("Loading overseer layout Id: " + layoutId);
                return LayoutLoader.LoadBots(layouts, true);
            }
            else
            {
                BotsLayoutConstant constant = Singleton<BotsLayoutManager>.Instance.GetBotsLayout(common.TargetId);

                CombatLog.Debug("Loading bots layout Id: " + constant.Layout.Id);
                return LayoutLoader.LoadBots(constant.Layout.Buildings, false);
            }
        }
    }
}
