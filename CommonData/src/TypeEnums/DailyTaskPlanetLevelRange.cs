/*
 * Planet level bands for daily tasks, numbered 0 to 11 by position.
 */
namespace CommonData.TypeEnums {
    public enum DailyTaskPlanetLevelRange
    {
        Planet0To5,
        Planet5To10,
        Planet10To15,
        Planet15To20,
        Planet20To25,
        Planet25To30,
        /// <summary>
        /// Level1_5 is 6, a value of its own rather than an alias of Planet0To5.
        /// </summary>
        Level1_5,
        Level6_10,
        Level11_15,
        Level16_20,
        Level21_25,
        Level26_30,
    }
}
