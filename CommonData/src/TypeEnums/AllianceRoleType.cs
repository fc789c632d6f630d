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
        NotInAlliance,
        KickMember,
        // Other names of the roles above, from the alliance windows' ranks (Founder 5, SupremeCommander 4,
        // Diplomat 3, Marshal 2, Member 1) and the roles that may build (all but the Member).
        Founder = Leader,
        SupremeCommander = TemporaryLeader,
        Diplomat = Officer,
        Marshal = Constructor,
        // Other names that the map's role pushes (a new Commander, the old one a MajorGeneral), the
        // role badges' tooltips (Harvester a member's, Negotiator and CoLeader a leader's) and the
        // daily tasks (an alliance's creator a CEO) read.
        CEO = Leader,
        Commander = Leader,
        Negotiator = Leader,
        MajorGeneral = Officer,
        Harvester = Member,
        CoLeader = TemporaryLeader,
    }
}
