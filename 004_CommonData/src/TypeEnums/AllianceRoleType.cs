namespace CommonData.TypeEnums {
    /// <summary>
    /// Byte-backed; None sits at 99 outside the real roles.
    /// </summary>
    public enum AllianceRoleType : byte {
        Leader = 0,
        Constructor = 1,
        Member = 2,
        Officer = 3,
        TemporaryLeader = 4,
        None = 99,
        Pilot,
        Engineer,
        Miner,
        Defender,
        NotSet,
        LeaveAlliance,
        CEO,
        Harvester,
        Negotiator,
        CoLeader,
        Founder,
        SupremeCommander,
        Diplomat,
        Marshal,
        NotInAlliance,
        Commander,
        MajorGeneral,
        KickMember,
    }
}
