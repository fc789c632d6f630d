/*
 * Event types sent through Events for the campaign. Win and loss carry the fought target and its
 * galaxy position, while the rest are signals without data; CampaignEventHandler fires
 * CampaignStepCompletedEvent when a step finishes.
 */
using CommonData.EntityCommons;
using LpClient.GameEvents;

namespace LpClient.GameSystems.Campaign
{
    public class CampaignWinEvent: GameEvent
    {
        public NewGalaxyObjectCommon LastTarget { get; set; }

        public CommonData.GalaxyPositionData LastTargetCoordinate { get; set; }
    }

    public class CampaignLostEvent: GameEvent
    {
        public NewGalaxyObjectCommon LastTarget { get; set; }

        public CommonData.GalaxyPositionData LastTargetCoordinate { get; set; }
    }

    public class CampaignScoutTargetEvent: GameEvent
    {
       
    }

    public class CampaignSpotTargetOnMapEvent: GameEvent
    {

    }

    public class CampaignActivateTrackingEvent: GameEvent
    {

    }

    public class CampaignFindNewSetOfTargetEvent: GameEvent
    {

    }

    public class CampaignStepCompletedEvent: GameEvent
    {

    }
}
