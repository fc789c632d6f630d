namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values; append only.
    /// </summary>
    public enum DroneType
    {
        HealDrone,
        ScoutDrone,
        Repair,
        Combat,
        Harvest,
        Healer,
        Scout,
        Normal,
        Heal = HealDrone,
    }
}
