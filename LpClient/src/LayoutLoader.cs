/*
 * Turns layout constants from the Conf singleton into BuildingCommon and UnitCommon arrays for
 * bot, campaign overseer, tutorial and event battles. Building loaders copy level, position and
 * type for each entry, replace any main building type with one suited to the battle kind, and
 * build each id from the entry's index. Unit loaders expand each portal's count definitions into
 * that many units, all sharing a dropship id built from the portal index. Lookups that find
 * nothing return empty arrays, and the event lookups also log an error.
 */
using System;
using System.Linq;
using Common.Constants;
using Common.Constants.Campaign;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Constants.Event;
using System.Collections.Generic;
using Common.Logic;
using IxneBex.Logging.Common;

public class LayoutLoader
{
    #region Debug

    private static ILogger Log = LogManager.GetCurrentClassLogger();

    #endregion

    #region Methods

    /// <summary>
    /// Searches the bot layouts by Id or HumanId first, then campaign steps that have an overseer
    /// target. A campaign layout loads as overseer, a bot layout as non-overseer, and an unknown id
    /// gives an empty array.
    /// </summary>
    public static BuildingCommon[] LoadBotsBuildings( string id )
    {
        // Calling ToString on a string returns the same text. With a null id, that call throws as
        // soon as any layout is compared.
        BotsLayoutConstant botLayout =
            Conf.Instance.BotsConstant.BotsLayouts.FirstOrDefault( l => l.Layout.Id.Equals( id.ToString() ) || l.Layout.HumanId == id );

        if( botLayout == null )
        {
            // Only steps with an OverseerTarget are searched, and they match on the layout Id
            // alone, not on HumanId.
            LayoutConstant layoutConstant = Conf.Instance.CampaignConstant.Steps.Where( s => s.OverseerTarget != null ).Select( s => s.OverseerTarget.Layout ).FirstOrDefault( l => l.Id == id );
            if( layoutConstant != null )
            {
                return LoadBots( layoutConstant.Buildings, true );
            }
            else
            {
                return new BuildingCommon[0];
            }
        }         
       
        return LoadBots( botLayout.Layout.Buildings, false );
    }

    /// <summary>
    /// Takes the first campaign step whose overseer layout has this id. A missing step or a null
    /// list both give an empty array, so callers never receive null.
    /// </summary>
    public static CombatModifierType[] GetLockedModifiers( string id )
    {
        CampaignStepConstant step = Conf.Instance.CampaignConstant.Steps.Where( s => s.OverseerTarget != null ).FirstOrDefault( l => l.OverseerTarget.Layout.Id == id );

        if( step == null || step.OverseerTarget.LockedModifiers == null )
            return new CombatModifierType[]{};

        return step.OverseerTarget.LockedModifiers;
    }

    /// <summary>
    /// Loads as overseer, then gives every building one fresh PlayerId. That id is shared within a
    /// call and differs on each call.
    /// </summary>
    public static BuildingCommon[] LoadTutorialOverseerBuildings()
    {
        BuildingLayoutConstant[] layout = Conf.Instance.TutorialConstant.TutorialBotLayout;

        BuildingCommon[] buildings = LoadBots( layout, true );
        System.Guid id = System.Guid.NewGuid();
        for( int i = 0; i < buildings.Length; i++ )
        {
            buildings[i].PlayerId = id;
        }

        return buildings;
    }

    /// <summary>
    /// Each id is built from index i, so the third entry gets CreateGuidFromInt(2) whatever layout
    /// it comes from.
    /// </summary>
    public static BuildingCommon[] LoadBots( BuildingLayoutConstant[] layoutBuildings, bool isOverseer )
    {
        List<BuildingCommon> buildings = new List<BuildingCommon>();
        for( int i = 0; i < layoutBuildings.Length; i++ )
        {
            var building = layoutBuildings[i];

            var buildingType = building.BuildingType;
            
            // A main building becomes OverseerHQ for overseer layouts and BotHQ otherwise, and all
            // other types pass through unchanged.
            if( MainBuildingResolver.SolveIfMain( buildingType ))
            {
                if( isOverseer )
                {
                    buildingType = BuildingType.OverseerHQ;
                }
                else
                {
                    buildingType = BuildingType.BotHQ;
                }
            }
            
            // Level and type are narrowed to byte to fit BuildingCommon.
            buildings.Add( new BuildingCommon() { Level = (byte)building.Level, PositionX = building.PositionX, PositionY = building.PositionY, Type = (byte)buildingType, Id = GuidGenerator.CreateGuidFromInt( i ) } );
        }

        return buildings.ToArray();
    }

    /// <summary>
    /// Finds the event content by ContentId in the sub-type's constant and loads its building
    /// layout. Main buildings become the event's own main type through EventLogic. A missing
    /// content logs an error and returns an empty array.
    /// </summary>
    public static BuildingCommon[] LoadEventBuildings( EventSubType eventSubType, string eventContentId )
    {
        var eventSubTypeConstant = Conf.Instance.GetEventSubTypeConstant( eventSubType );

        var eventContent = eventSubTypeConstant.EventContents.FirstOrDefault( e => e.ContentId == eventContentId );
        if( eventContent == null )
        {
            Log.Error( "Could not find event content constant" );
            return new BuildingCommon[] {};
        }

        var layout = Conf.Instance.GetEventLayoutConstant( eventContent.BuildingLayoutId );
        
        List<BuildingCommon> buildings = new List<BuildingCommon>();
        for( int i = 0; i < layout.Buildings.Length; i++ )
        {
            var building = layout.Buildings[i];

            BuildingType buildingType = building.BuildingType;
            if( MainBuildingResolver.SolveIfMain( buildingType ) )
            {
                Combat.CombatLog.Debug( "Main building found from layout was " + buildingType );
                buildingType = EventLogic.ConvertEventMainBuilding( eventSubType );
                Combat.CombatLog.Debug( "Main building was converted to " + buildingType );
            }

            buildings.Add( new BuildingCommon() { Level = (byte)building.Level, PositionX = building.PositionX, PositionY = building.PositionY, Type = (byte)buildingType, Id = GuidGenerator.CreateGuidFromInt( i ) } );
        }

        return buildings.ToArray();
    }

    /// <summary>
    /// The unit layout is found through the content's UnitLayoutId. Portal i adds Count units for
    /// each count definition, so a portal with counts 3 and 2 yields 5 units that all share the
    /// dropship id for i.
    /// </summary>
    public static UnitCommon[] LoadEventUnits( EventSubType eventSubType, string eventContentId )
    {
        var eventSubTypeConstant = Conf.Instance.GetEventSubTypeConstant( eventSubType );
        List<UnitCommon> units = new List<UnitCommon>();

        var eventContentConstant = eventSubTypeConstant.EventContents.FirstOrDefault( e => e.ContentId == eventContentId );
        if( eventContentConstant == null )
        {
            Log.Error( "Could not find event content constant" );
            return new UnitCommon[] {};
        }
        
        var unitLayoutConstant = Conf.Instance.EventConstant.UnitLayouts.FirstOrDefault( u => u.Id.Equals( eventContentConstant.UnitLayoutId ) );
        if( unitLayoutConstant == null )
        {
            Log.Error( "Could not find unit layout constant from event content: " + eventContentConstant.ContentId );
            return new UnitCommon[] {};
        }
        
        for( int i = 0; i < unitLayoutConstant.PortalDefinitions.Length; i++ )
        {
            var portalLayout = unitLayoutConstant.PortalDefinitions[i];
            var unitCountDefinitions = portalLayout.UnitCountDefinitions;

            for( int j = 0; j < unitCountDefinitions.Length; j++ )
            {
                var unitCountDefinitionConstant = unitCountDefinitions[j];
                var unitLevelDefinitionConstant = unitLayoutConstant.UnitLevelDefinitions.FirstOrDefault( l => l.Type == unitCountDefinitionConstant.Type );

                for( int k = 0; k < unitCountDefinitionConstant.Count; k++ )
                {
                    // Level comes from the first level definition for the same type, or 0 when
                    // there is none, and each unit gets a fresh random Id.
                    var unit = new UnitCommon() { DropshipId = GuidGenerator.CreateGuidFromInt( i ), Level = (byte)(unitLevelDefinitionConstant != null ? unitLevelDefinitionConstant.Level : 0), Id = Guid.NewGuid(), Type = (byte)unitCountDefinitionConstant.Type };
                    units.Add( unit );
                }
            }
        }

        return units.ToArray();
    }

    /// <summary>
    /// Uses the same conversion as the event loader, except the main building type is always taken
    /// for EventFast.
    /// </summary>
    public static BuildingCommon[] LoadTutorialEventBuildings()
    {
        var eventTutorialConstant = Conf.Instance.EventTutorialConstant;
        
        List<BuildingCommon> buildings = new List<BuildingCommon>();
        for( int i = 0; i < eventTutorialConstant.Buildings.Length; i++ )
        {
            var building = eventTutorialConstant.Buildings[i];

            BuildingType buildingType = building.BuildingType;
            if( MainBuildingResolver.SolveIfMain( buildingType ) )
            {
                Combat.CombatLog.Debug( "Main building found from layout was " + buildingType );
                buildingType = EventLogic.ConvertEventMainBuilding( EventSubType.EventFast );
                Combat.CombatLog.Debug( "Main building was converted to " + buildingType );
            }

            buildings.Add( new BuildingCommon() { Level = (byte)building.Level, PositionX = building.PositionX, PositionY = building.PositionY, Type = (byte)buildingType, Id = GuidGenerator.CreateGuidFromInt( i ) } );
        }

        return buildings.ToArray();
    }

    /// <summary>
    /// Works like LoadEventUnits but takes the unit layout id straight from the event tutorial
    /// constant.
    /// </summary>
    public static UnitCommon[] LoadTutorialEventUnits()
    {
        var eventTutorialConstant = Conf.Instance.EventTutorialConstant;
        List<UnitCommon> units = new List<UnitCommon>();

        var unitLayoutConstant = Conf.Instance.EventConstant.UnitLayouts.FirstOrDefault( u => u.Id.Equals( eventTutorialConstant.UnitLayoutId ) );
        if( unitLayoutConstant == null )
        {
            Log.Error( "Could not find unit layout constant from event constant for event tutorial" );
            return new UnitCommon[] { };
        }

        for( int i = 0; i < unitLayoutConstant.PortalDefinitions.Length; i++ )
        {
            var portalLayout = unitLayoutConstant.PortalDefinitions[i];
            var unitCountDefinitions = portalLayout.UnitCountDefinitions;

            for( int j = 0; j < unitCountDefinitions.Length; j++ )
            {
                var unitCountDefinitionConstant = unitCountDefinitions[j];
                var unitLevelDefinitionConstant = unitLayoutConstant.UnitLevelDefinitions.FirstOrDefault( l => l.Type == unitCountDefinitionConstant.Type );

                for( int k = 0; k < unitCountDefinitionConstant.Count; k++ )
                {
                    var unit = new UnitCommon() { DropshipId = GuidGenerator.CreateGuidFromInt( i ), Level = (byte)(unitLevelDefinitionConstant != null ? unitLevelDefinitionConstant.Level : 0), Id = Guid.NewGuid(), Type = (byte)unitCountDefinitionConstant.Type };
                    units.Add( unit );
                }
            }
        }

        return units.ToArray();
    }

    #endregion

}
