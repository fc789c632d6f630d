/*
 * Holds the root of the loaded game configuration, which Conf.SetConfiguration fills by running
 * XmlSerializer over decompressed XML, and offers lookups into its arrays. Each typed lookup walks
 * an array in order and returns the first entry whose type field matches, so on duplicates the
 * earlier entry wins. Most lookups throw NotImplementedException when nothing matches, while the
 * event layout lookup returns null and the two relic lookups fall back to an empty layout or zero.
 * The byte and int overloads only cast to the enum and forward, so raw numeric values reach the
 * same search.
 */
using System;
using SubServerCommon.Utilities;
using Common.Logic;
using System.Xml.Serialization;
using CommonData.TypeEnums;
using System.Linq;
using Common.Enum;
using Common.Constants.Campaign;
using Common.Constants.Event;
using CommonData.TypeEnums.Events;

namespace Common.Constants
{
    /// <summary>
    /// Configuration class. Note that if you add read-only properties,
    /// these properties will be ignored in XML serialization
    /// </summary>
    public class Configuration : ConfigBase
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; every property starts null or
        /// zero and keeps that value if its element is absent from the XML, so a lookup over a
        /// missing array fails on the null rather than reporting an unmatched type.
        /// </summary>
        public Configuration()
        {
        }

        /// <summary>
        /// The arrays that have Get methods (Achievements, AllianceStations, Buildings, Units,
        /// Drones, ColorSetConstants) are searched linearly on each call, so their order in the XML
        /// decides which entry wins when two share a type.
        /// </summary>
        public AchievementConstant[] Achievements { get; set; }
        public AllianceConstant AllianceConstant { get; set; }
        public AlliancePermissionConstant AlliancePermissionConstant { get; set; }
        public AllianceRaidConstant AllianceRaidConstant { get; set; }
        public AllianceRaidProgressConstant AllianceRaidProgressConstant { get; set; }
        public AllianceRaidRewardConstant AllianceRaidRewardConstant { get; set; }
        public AllianceStationConstant[] AllianceStations { get; set; }
        public AreaConstant AreaConstant { get; set; }
        public BoonSystemConstant BoonSystemConstant { get; set; }
        public BoostConstant BoostConstant { get; set; }
        public ResourceGroupConstant[] BotsCaptureLootConstants { get; set; }
        public BotsConstant BotsConstant { get; set; }
        public BuildingEffectConstant BuildingEffectConstant { get; set; }
        public BuildingConstant[] Buildings { get; set; }
        public CampaignConstant CampaignConstant { get; set; }
        public ChatConstant ChatConstant { get; set; }
        public ChestConstant ChestConstant { get; set; }
        public ColorSetConstant[] ColorSetConstants { get; set; }
        public CombatConstant CombatConstant { get; set; }
        public Common.Constants.CombatModifiers.CombatModifierConstant[] CombatModifierConstants { get; set; }
        public DailyRewardConstant DailyRewardConstant { get; set; }
        public DailyTasksConstant DailyTasksConstant { get; set; }
        public DroneConstant[] Drones { get; set; }
        /// <summary>
        /// EventConstant is dereferenced by the sub-type and layout lookups, so those calls throw
        /// NullReferenceException when it is absent from the XML.
        /// </summary>
        public EventConstant EventConstant { get; set; }
        public EventTutorialConstant EventTutorialConstant { get; set; }
        public FeatureActivationConstant FeatureActivationConstant { get; set; }
        public FlagConstant FlagConstant { get; set; }
        public FriendConstant FriendConstant { get; set; }
        public GalaxyMapConstant GalaxyMapConstant { get; set; }
        public GemConversionConstant GemConversionConstant { get; set; }
        public GemPackConstant[] GemPacks { get; set; }
        public InitialLayoutConstant InitialLayoutConstant { get; set; }
        public ImeConstant ImeConstant { get; set; }
        public LeaderboardConstant LeaderboardConstant { get; set; }
        public LoginConstant LoginConstant { get; set; }
        public LootSystemConstant LootSystemConstant { get; set; }
        public MapTargetSystemConstant MapTargetSystemConstant { get; set; }
        public NetworkConstant NetworkConstant { get; set; }
        public PlanetConstant PlanetConstant { get; set; }
        public ResourceGroupConstant[] PlayerCaptureLootConstants { get; set; }
        public PlayerConstant PlayerConstant { get; set; }
        public PremiumSystemContant PremiumSystemContant { get; set; }
        public RadarConstant RadarConstant { get; set; }
        /// <summary>
        /// RelicConstant is read by GetRelicLayout and GetRelicCompensation through Conf.Instance,
        /// not through this object.
        /// </summary>
        public RelicConstant RelicConstant { get; set; }
        public ResourceCompensationSystemConstant ResourceCompensationSystemConstant { get; set; }
        public SocialFeedConstant SocialFeedConstant { get; set; }
        public StationBuildingEditModeConstant StationBuildingEditModeConstant { get; set; }
        public StringLengthConstant StringLengthConstant { get; set; }
        public StringFilterConstant StringFilterConstant { get; set; }
        public TutorialConstant TutorialConstant { get; set; }
        public UnitConstant[] Units { get; set; }
        public UnitClassificationConstant UnitClassification { get; set; }
        public ZoomConstant ZoomConstant { get; set; }
        public CreditCategoryConstant[] Credits { get; set; }
        public LocalizationConstant LocalizationConstant { get; set; }
        public MapSearchConstant MapSearchConstant { get; set; }

        /// <summary>
        /// Returns the first station entry with a matching Type, or throws NotImplementedException
        /// naming the type; a null AllianceStations array throws before any comparison.
        /// </summary>
        public AllianceStationConstant GetStationConstant(AllianceStationType type)
        {
            foreach (var s in AllianceStations)
                if (s.Type == type)
                    return s;
            throw new NotImplementedException("No config implemented for station type: " + type);
        }

        /// <summary>
        /// Casts the raw byte to ColorSet without a range check, so a value with no defined enum
        /// member is searched for as is and ends in the exception with its number in the message.
        /// </summary>
        public ColorSetConstant GetColorSetConstant(byte type)
        {
            return GetColorSetConstant((ColorSet)type);
        }


        /// <summary>
        /// Gets ColorSet.
        /// </summary>
        /// <returns>The color set constant.</returns>
        /// <param name="Type">Type.</param>
        public ColorSetConstant GetColorSetConstant(ColorSet Type)
        {
            foreach (var constant in ColorSetConstants)
            {
                if (constant.Type == Type)
                {
                    return constant;
                }
            }
            throw new NotImplementedException("No config implemented for color set: " + Type);
        }

        /// <summary>
        /// Gets building constant by type enum.
        /// </summary>
        /// <returns>The building constant.</returns>
        /// <param name="type">Type.</param>
        public BuildingConstant GetBuildingConstant(BuildingType type)
        {
            // The incoming type is replaced by the result of BuildingHelpers.ConvertPlanet before
            // the search, so both the matched entry and the exception message use the converted
            // value, not the one the caller passed.
            type = BuildingHelpers.ConvertPlanet(type);

            foreach (var b in this.Buildings)
            {
                if (b.Type == type)
                    return b;
            }

            throw new NotImplementedException("No config implemented for building type: " + type);
        }

        /// <summary>
        /// Gets building constant by type enum.
        /// </summary>
        /// <returns>The building constant.</returns>
        /// <param name="type">Type.</param>
        public BuildingConstant GetBuildingConstant(byte type)
        {
            // Forwards to the enum overload, so the ConvertPlanet step also applies to raw byte
            // values.
            return GetBuildingConstant((BuildingType)type);
        }

        /// <summary>
        /// Same as the byte overload for int values; the cast does not validate the number.
        /// </summary>
        public BuildingConstant GetBuildingConstant(int type)
        {
            return GetBuildingConstant((BuildingType)type);
        }

        /// <summary>
        /// Gets ship constant by type enum.
        /// </summary>
        /// <returns>The ship constant.</returns>
        /// <param name="type">Type.</param>
        public UnitConstant GetUnitConstant(UnitType type)
        {
            // Scans Units in order; with two entries of the same UnitType, the first one listed is
            // returned and the second is never reached.
            foreach (var b in this.Units)
            {
                if (b.Type == type)
                    return b;
            }

            throw new NotImplementedException("No config implemented for unit type: " + type);
        }

        /// <summary>
        /// Gets Ship constant by type enum.
        /// </summary>
        /// <returns>The unit constant.</returns>
        /// <param name="type">Type.</param>
        public UnitConstant GetUnitConstant(byte type)
        {
            // Casts and forwards; an unmatched number ends in the NotImplementedException from the
            // enum overload.
            return GetUnitConstant((UnitType)type);
        }

        public UnitConstant GetUnitConstant(int type)
        {
            return GetUnitConstant((UnitType)type);
        }


        /// <summary>
        /// Gets drone constant by DroneType enum.
        /// </summary>
        /// <returns>The drone constant.</returns>
        /// <param name="type">Type.</param>
        public DroneConstant GetDroneConstant(DroneType type)
        {
            // Matches on DroneType rather than a Type property; otherwise the same
            // first-match-or-throw pattern as the other lookups.
            foreach (var b in Drones)
            {
                if (b.DroneType == type)
                    return b;
            }

            throw new NotImplementedException("No config implemented for drone type: " + type);
        }

        /// <summary>
        /// Gets drone constant by DroneType enum byte.
        /// </summary>
        /// <returns>The drone constant.</returns>
        /// <param name="type">Type.</param>
        public DroneConstant GetDroneConstant(byte type)
        {
            return GetDroneConstant((DroneType)type);
        }

        /// <summary>
        /// Gets event constant by EventSubType enum.
        /// </summary>
        /// <returns>The event sub type constant.</returns>
        /// <param name="type">Type.</param>
        public EventSubTypeConstant GetSubEventConstant(EventSubType type)
        {
            // Same search and result as GetEventSubTypeConstant; the two differ only in the
            // exception message.
            foreach (var b in EventConstant.EventSubTypes)
            {
                if (b.EventSubType == type)
                    return b;
            }

            throw new NotImplementedException("No config implemented for event type: " + type);
        }

        /// <summary>
        /// Gets event layout constant by id.
        /// </summary>
        /// <returns>The event layout constant, or null if none is defined.</returns>
        /// <param name="id">Id.</param>
        public EventLayoutConstant GetEventLayoutConstant(string id)
        {
            // Unlike the other lookups this returns null when no layout matches, so callers must
            // check the result; comparison is ordinal string equality, so ids differing only in
            // case do not match.
            return this.EventConstant.EventLayouts.FirstOrDefault(l => l.Id == id);
        }

        public EventSubTypeConstant GetEventSubTypeConstant(EventSubType eventSubType)
	    {
		    // Takes the first sub-type entry with the requested EventSubType; later duplicates are
		    // ignored.
		    var constant = this.EventConstant.EventSubTypes.FirstOrDefault (s => s.EventSubType == eventSubType);
		    if (constant != null)
		    {
			    return constant;
		    }
		    throw new NotImplementedException ("No EventSubTypeConstant defined for " + eventSubType);
	    }

        public RelicLayoutConstant GetRelicLayout(RelicType relicType)
        {
            // Looks up through Conf.Instance, so it reads the configuration currently held by Conf
            // and throws if none has been loaded, whichever Configuration object the call is made
            // on.
            var constant = Conf.Instance.RelicConstant.RelicTypes.FirstOrDefault(r => r.RelicType == relicType);
            if (constant != null)
            {
                return constant.RelicLayout;
            }
            // An unknown relic type yields a fresh layout with empty, non-null arrays, so callers
            // can iterate Buildings and LayoutModifications without a null check.
            return new RelicLayoutConstant
            {
                Buildings = new BuildingLayoutConstant[0],
                LayoutModifications = new StationBuildingLayoutModificationConstant[0],
            };
        }

	    /// <summary>
	    /// Returns AllianceCreditCompensationForSoldRelic of the first matching relic type, or 0
	    /// when no entry matches; like GetRelicLayout it reads through Conf.Instance.
	    /// </summary>
	    public int GetRelicCompensation(RelicType relicType)
	    {
		    var constant = Conf.Instance.RelicConstant.RelicTypes.FirstOrDefault (r => r.RelicType == relicType);
		    if (constant != null)
		    {
			    return constant.AllianceCreditCompensationForSoldRelic;
		    }
		    return 0;
	    }

        /// <summary>
        /// Gets achievement constant by type enum.
        /// </summary>
        /// <returns>The achievement constant.</returns>
        /// <param name="type">Type.</param>
        public AchievementConstant GetAchievementConstant(AchievementType type)
        {
            // FirstOrDefault yields null for no match, which is turned into
            // NotImplementedException; a null Achievements array throws ArgumentNullException from
            // LINQ instead.
            var constant = Achievements.FirstOrDefault(r => r.Type == type);
            if (constant != null)
            {
                return constant;
            }
            throw new NotImplementedException("No AchievementConstant defined for " + type);
        }
    }
}
