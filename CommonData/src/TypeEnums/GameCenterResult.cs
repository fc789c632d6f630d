/*
 * Result codes numbered 0 to 7 in declaration order; the aliases add no new values.
 */
namespace CommonData.TypeEnums {
    /// <summary>
    /// Implicit values from zero; append only.
    /// </summary>
    public enum GameCenterResult
    {
        ConnectedNow,
        AlreadyConnected,
        OtherAccountConnected,
        TooHighPlayerLevel,
        Connected,
        AlreadyOfSameType,
        NotLoadIfLocalAccountLevelHigh,
        ExistingAccountFound,
        /// <summary>
        /// The uppercase group and the Success group both reuse 0 to 3: ConnectedNow, UNKNOWN and
        /// Success are all 0, so a stored 0 reads as any of the three.
        /// </summary>
        UNKNOWN = ConnectedNow,
        UNAVAILABLE = AlreadyConnected,
        AVAILABLE = OtherAccountConnected,
        AUTHENTICATION_ERROR = TooHighPlayerLevel,
        Success = ConnectedNow,
        Failed = AlreadyConnected,
        InvalidTicket = OtherAccountConnected,
        ProfileInconsistent = TooHighPlayerLevel,
    }
}
