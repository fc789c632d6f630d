/*
 * Drone kinds numbered 0 to 4 in declaration order, plus alias names.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values; append only.
    /// </summary>
    public enum DroneType
    {
        HealDrone,
        ScoutDrone,
        Combat,
        Harvest,
        Normal,
        /// <summary>
        /// Healer, Heal and Repair are all 0, the HealDrone value.
        /// </summary>
        Healer = HealDrone,
        Scout = ScoutDrone,
        Heal = HealDrone,
        Repair = HealDrone,
    }
}
