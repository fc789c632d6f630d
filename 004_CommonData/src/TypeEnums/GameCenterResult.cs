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
        UNKNOWN,
        UNAVAILABLE,
        AVAILABLE,
        AUTHENTICATION_ERROR,
        Success,
        Failed,
        InvalidTicket,
        ProfileInconsistent,
        Connected,
        AlreadyOfSameType,
        NotLoadIfLocalAccountLevelHigh,
        ExistingAccountFound,
    }
}
