/*
 * Holds one localized label string per building stat as plain auto-properties, with no logic or
 * validation, and every property stays null until it is set.
 */
namespace Common.Localization
{
    /// <summary>
    /// Names of the building properties listed in the info and upgrade windows.
    /// </summary>
    public class GenericBuildingLocalization
    {
        /// <summary>
        /// The properties are independent: setting one never changes another, and a null assigned
        /// to any of them is kept as it is.
        /// </summary>
        public string Alloy { get; set; }
        public string Capacity { get; set; }
        public string Credit { get; set; }
        public string Damage { get; set; }
        public string Exo { get; set; }
        public string HealerDroneCapacity { get; set; }
        public string HealerDroneProduction { get; set; }
        public string Health { get; set; }
        public string Plastic { get; set; }
        public string Production { get; set; }
        public string Protection { get; set; }
        public string ScoutDroneCapacity { get; set; }
        public string ScoutDroneProduction { get; set; }
        public string Shield { get; set; }
        public string Storage { get; set; }
        public string XP { get; set; }
    }
}
