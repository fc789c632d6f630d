namespace CommonData.TypeEnums {
    /// <summary>
    /// The names some client code gives to an alliance station's or relic's State. State is read
    /// back as a StationState everywhere else, so each name carries the StationState value of the
    /// same condition: a finished or repaired station is Operational, a relic going down is
    /// Deactivating, a relic being switched on is PendingActivate.
    /// </summary>
    public enum AllianceStationState {
        Active = (int)StationState.Active,
        Inactive = (int)StationState.Inactive,
        Deactivated = (int)StationState.Deactivated,
        Complete = (int)StationState.Operational,
        Ready = (int)StationState.Operational,
        IdleRelic = (int)StationState.Idle,
        DeactivatedRelic = (int)StationState.Deactivated,
        DecativeatingRelic = (int)StationState.Deactivating,
        ActivatingRelic = (int)StationState.PendingActivate,
    }
}
