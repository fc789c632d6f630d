/*
 * Classifies a map target by level difference, target level minus player level, against configured
 * inclusive ranges, with separate range tables for players and bots.
 */
using Common.Constants;
using CommonData.TypeEnums;

namespace Common.Logic {
    public class MapTargetSystemLogic {

        private readonly MapTargetSystemConstant _mapTargetSystemConstant;

        public MapTargetSystemLogic() {
            // A missing configuration entry falls back to a default-constructed constant, so later
            // reads never see a null holder.
            _mapTargetSystemConstant = Conf.Instance.MapTargetSystemConstant;
            
            if (_mapTargetSystemConstant == null) {
                // If XML is messed up for some reason, load some default values
                _mapTargetSystemConstant = new MapTargetSystemConstant();
            }
        }

        public MapTargetType GetPlayerTargetType(int playerLevel, int targetLevel) {
            var levelDifference = targetLevel - playerLevel;
            return GetPlayerTargetType(levelDifference);
        }

        public MapTargetType GetBotsTargetType(int playerLevel, int targetLevel) {
            var botsMapTargetTypes = _mapTargetSystemConstant.BotsMapTargetTypes;
            // A null table is replaced by an empty one, which makes the result None.
            if (botsMapTargetTypes == null) {
                botsMapTargetTypes = new MapTargetTypeConstant[0];
            }
            
            var levelDifference = targetLevel - playerLevel;
            return GetTargetType(levelDifference, botsMapTargetTypes);
        }

        public MapTargetType GetPlayerTargetType(int levelDifference) {
            var playerMapTargetTypes = _mapTargetSystemConstant.PlayerMapTargetTypes;
            if (playerMapTargetTypes == null) {
                playerMapTargetTypes = new MapTargetTypeConstant[0];
            }

            return GetTargetType(levelDifference, playerMapTargetTypes);
        }

        /// <summary>
        /// The first range containing the difference wins, so entry order decides overlaps; no
        /// match, or an empty table, gives None. Example: player 10 and target 13 give 3, which
        /// matches a range of 1 to 5.
        /// </summary>
        private MapTargetType GetTargetType(int levelDifference, MapTargetTypeConstant[] playerMapTargetTypes) {
            foreach (var playerMapTargetType in playerMapTargetTypes) {
                if (levelDifference >= playerMapTargetType.MinLevelDifference && levelDifference <= playerMapTargetType.MaxLevelDifference) {
                    return playerMapTargetType.TargetType;
                }
            }

            return MapTargetType.None;
        }
    }
}
