/*
 * Groups planet levels for metrics. Levels 1 to 15 each get their own value, 0 to 14, and levels
 * 16 to 30 fall into three-level ranges valued 15 to 19.
 */
namespace Metrics
{
    public enum PlanetLevelRangeDimension
    {
        Planet1 = 0,
        Planet2,
        Planet3,
        Planet4,
        Planet5,
        Planet6,
        Planet7,
        Planet8,
        Planet9,
        Planet10,
        Planet11,
        Planet12,
        Planet13,
        Planet14,
        Planet15,
        Planet16To18,
        Planet19To21,
        Planet22To24,
        Planet25To27,
        Planet28To30,
    }
}
