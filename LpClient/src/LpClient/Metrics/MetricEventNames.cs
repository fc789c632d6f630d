/*
 * Builds the event name for an attack outcome, tagged with the boon level used in that combat.
 */
namespace LpClient.Metrics
{
    public class MetricEventNames
    {
        private const string AttackCategory = "attack";

        private const string Delimiter = ":";
        private const string BoonPrefix = "boon_"; // the boon level used in the combat
        private const string WonPrefix = "won_";

        public static string AttackResultWithBoonLevel(int boonLevel, bool won)
        {
            // For boonLevel 3 and a win this gives "attack:boon_3:won_True", because concatenating
            // a bool uses its capitalised ToString form.
            string eventString = AttackCategory +
                                 Delimiter +
                                 BoonPrefix +
                                 boonLevel +
                                 Delimiter +
                                 WonPrefix +
                                 won;

            return eventString;
        }
    }
}
