/*
 * Works out, from one snapshot of CapabilityCollectionData, whether each station action is
 * possible and if not, why. Init runs in the constructor. For eight actions it starts at Ok,
 * switches to NotAllowed when PermissionCollection denies the action, and otherwise runs a Solve
 * method for Attack, StartRaid, Deactivate and StartHeal. Each Solve method returns the first
 * failing check. GetFinalPermission is true only for Ok, and the ReCheck methods recompute Attack
 * or StartRaid as time passes. Data.Permission and Data.OwnAlliance are read without null checks
 * in most paths, so both must be set.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.GUI.AllianceStationUI;
using LpClient.Network;

namespace LpClient.AllianceStation.Access
{
    public class CapabilityCollection
    {
        /// <summary>
        /// Rebuilt by Init and holds only the eight actions listed there.
        /// </summary>
        private Dictionary<Permission, CapabilityStatus> _capabilities;

        public CapabilityCollection(CapabilityCollectionData data)
        {
            Data = data;
            Init();
        }

        public PermissionCollection PermissionData
        {
            get { return Data.Permission; }
        }

        /// <summary>
        /// Set as a side effect of SolveAttackableStatus and stays 0 until that runs.
        /// </summary>
        public int AttackCost { get; private set; }

        public float CoolDownTime
        {
            get
            {
                // For example, with AttackCoolDownSeconds of 300, an attack started at 10:00:00
                // and server time 10:02:00, the result is 180. It goes negative once the cooldown
                // is over and is 0 when there was no attack.
                var attackCoolDown = TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.AttackCoolDownSeconds);
                if (Data.LastRaidAttack != null)
                {
                    var coolDownTill = Data.LastRaidAttack.StartTime + attackCoolDown;
                    return (float)(coolDownTill - ServerTime.UtcNow).TotalSeconds;
                }
                return 0;
            }
        }

        public bool HasOwnRaidGoingOn { get; private set; }
        /// <summary>
        /// Set only when SolveRaidableStatus finds a charge record that is not full yet; otherwise
        /// it keeps its last value.
        /// </summary>
        public float TimeTillCharged { get; private set; }

        public CapabilityCollectionData Data { get; private set; }

        public void Init()
        {
            // A fresh dictionary, so Init can be called again to refresh every status without Add
            // hitting duplicate keys.
            _capabilities = new Dictionary<Permission, CapabilityStatus>();

            var perms = new[]
            {
                Permission.StartHeal,
                Permission.ContributeHeal,
                Permission.Activate,
                Permission.Deactivate,
                Permission.EditLayout,
                Permission.Attack,
                Permission.StartRaid,
                Permission.SellRelic
            };
            foreach (var perm in perms)
            {
                var status = CapabilityStatus.Ok;

                // Denial wins over every solved status, because the Solve methods run only while
                // the status is still Ok.
                if (!Data.Permission.GetAllowed(perm))
                    status = CapabilityStatus.NotAllowed;

                if (status == CapabilityStatus.Ok)
                {
                    if (perm == Permission.Attack)
                    {
                        status = SolveAttackableStatus();
                    }
                    else if (perm == Permission.StartRaid)
                    {
                        status = SolveRaidableStatus();
                    }
                    else if (perm == Permission.Deactivate)
                    {
                        status = SolveDeactivateAbleStatus();
                    }
                    else
                        if (perm == Permission.StartHeal)
                    {
                        // ContributeHeal, Activate, EditLayout and SellRelic have no extra checks
                        // and stay Ok whenever they are allowed.
                        status = SolveStartHealStatus();
                    }
                }
                _capabilities.Add(perm, status);
            }
            // Worked out whether or not Attack or StartRaid is allowed.
            HasOwnRaidGoingOn = SolveHasOwnRaidGoingOnForThisStation();
        }

        public bool GetFinalPermission(Permission p)
        {
            if (_capabilities.ContainsKey(p))
            {
                return _capabilities[p] == CapabilityStatus.Ok;
            }
            return false;
        }

        public CapabilityStatus GetCapability(Permission p)
        {
            if (_capabilities.ContainsKey(p))
            {
                return _capabilities[p];
            }
            // Invalid is also what the Solve methods return for missing data, so callers can't
            // tell an unknown action from incomplete data.
            return CapabilityStatus.Invalid;
        }

        public void ReCheckAttackableStatus()
        {
            if (PermissionData.GetAllowed(Permission.Attack))
            {
                // The indexer adds or replaces the entry; HasOwnRaidGoingOn and the other statuses
                // are not refreshed.
                _capabilities[Permission.Attack] = SolveAttackableStatus();     
            }
            else
            {
               _capabilities[Permission.Attack] = CapabilityStatus.NotAllowed;      
            }
        }

        public void ReCheckRaidableStatus()
        {
            if (PermissionData.GetAllowed(Permission.StartRaid))
            {
                _capabilities[Permission.StartRaid] = SolveRaidableStatus();
            }
            else
            {
                _capabilities[Permission.StartRaid] = CapabilityStatus.NotAllowed;
            }
        }

        private CapabilityStatus SolveAttackableStatus()
        {
            // Set before any early return, so the cost is known even when the attack is blocked.
            // The player level is used as an index into the cost table, so it must lie within that
            // table.
            AttackCost = Conf.Instance.AllianceRaidConstant.StartAttackCost[Data.Permission.Player.Level];

            // Checks run in this order: participation, stations, an open own raid on this station,
            // warp gate, bank, cooldown, then credit.
            if (Data.OwnParticipantCommon == null) return CapabilityStatus.NotParticipated;
            if (Data.OwnStations == null) return CapabilityStatus.Invalid;

            AllianceStationCommon warpgate = null, bank = null;
            if (Data.OwnAttackRaids != null)
            {
                bool foundRelevantRaid = false;
                foreach (var ownsAttackRaid in Data.OwnAttackRaids)
                {
                    // A raid counts only if it targets this station, is not completed and was
                    // started by the player's own alliance.
                    if (ownsAttackRaid.TargetId == Data.Permission.Station.Id &&
                        !ownsAttackRaid.IsCompleted &&
                        ownsAttackRaid.AttackerAllianceId == Data.OwnAlliance.Id)
                    {
                        foundRelevantRaid = true;
                    }
                }

                if (!foundRelevantRaid)
                {
                    return CapabilityStatus.NoRaidForThisStation;
                }
            }
            else
            {
                return CapabilityStatus.NoRaidForThisStation;
            }

            foreach (var ownStation in Data.OwnStations)
            {
                // If several stations share a type, the last one in the array is used.
                if (ownStation.SubType == (byte)CommonData.TypeEnums.AllianceStationType.WarpGateStation)
                    warpgate = ownStation;
                if (ownStation.SubType == (byte)CommonData.TypeEnums.AllianceStationType.BankStation)
                {
                    bank = ownStation;
                }
            }

            if (warpgate != null)
            {
                if (warpgate.State == (byte)CommonData.TypeEnums.StationState.Broken ||
                    warpgate.State == (byte)CommonData.TypeEnums.StationState.OutOfEnergy)
                {
                    return CapabilityStatus.WarpGateBroken;
                }
                if (warpgate.State == (byte) CommonData.TypeEnums.StationState.Inactive)
                {
                    return CapabilityStatus.WarpGateInactive;
                }

                // The bank is required only once a warp gate exists; a missing bank gives Invalid
                // rather than a specific status.
                if (bank == null) return CapabilityStatus.Invalid;
                if (bank.State == (byte)CommonData.TypeEnums.StationState.Broken ||
                    bank.State == (byte)CommonData.TypeEnums.StationState.OutOfEnergy)
                {
                    return CapabilityStatus.BankBroken;
                }
                if (bank.State == (byte)CommonData.TypeEnums.StationState.Inactive)
                {
                    return CapabilityStatus.BankInactive;
                }

                if (Data.LastRaidAttack != null && CoolDownTime > 0)
                {
                    return CapabilityStatus.AttackOnCooldown;
                }

                // For example, with an AttackCost of 50, a credit of 49 gives
                // NotEnoughAllianceCredit and a credit of 50 passes.
                var allianceCreditBalance = AttackCost <= Data.OwnAlliance.AllianceCredit;
                if (!allianceCreditBalance)
                {
                    return CapabilityStatus.NotEnoughAllianceCredit;
                }
            }
            else
            {
                return CapabilityStatus.NoWarpGate;
            }
            return CapabilityStatus.Ok;
        }

        private CapabilityStatus SolveRaidableStatus()
        {
            if (Data.OwnStations == null) return CapabilityStatus.Invalid;

            if (Data.OwnAttackRaids != null)
            {
                foreach (var ownsAttackRaid in Data.OwnAttackRaids)
                {
                    // Only an open own raid on a different station blocks a new one; a raid on
                    // this same station does not.
                    if (ownsAttackRaid.TargetId != Data.Permission.Station.Id &&
                        !ownsAttackRaid.IsCompleted &&
                        ownsAttackRaid.AttackerAllianceId == Data.OwnAlliance.Id)
                    {
                        return CapabilityStatus.AnotherRaidOnGoing;
                    }
                }
            }

            AllianceStationCommon warpgate = null, bank = null;
            foreach (var ownStation in Data.OwnStations)
            {
                if (ownStation.SubType == (byte)CommonData.TypeEnums.AllianceStationType.WarpGateStation)
                    warpgate = ownStation;
                if (ownStation.SubType == (byte)CommonData.TypeEnums.AllianceStationType.BankStation)
                {
                    bank = ownStation;
                }
            }

            if (warpgate != null)
            {
                if (warpgate.State == (byte)CommonData.TypeEnums.StationState.Broken ||
                          warpgate.State == (byte)CommonData.TypeEnums.StationState.OutOfEnergy)
                {
                    return CapabilityStatus.WarpGateBroken;
                }
                if (warpgate.State == (byte)CommonData.TypeEnums.StationState.Inactive ||
                   warpgate.Level == 0)
                {
                    return CapabilityStatus.WarpGateInactive;
                }

                if (bank == null) return CapabilityStatus.Invalid;
                if (bank.State == (byte)CommonData.TypeEnums.StationState.Broken ||
                    bank.State == (byte)CommonData.TypeEnums.StationState.OutOfEnergy)
                {
                    return CapabilityStatus.BankBroken;
                }
                if (bank.State == (byte)CommonData.TypeEnums.StationState.Inactive)
                {
                    return CapabilityStatus.BankInactive;
                }

                if (Data.WarpGateCharge != null)
                {
                    var secondsCharged = TimeSpan.FromSeconds(Data.WarpGateCharge.SecondsCharged);
                    var chargeTime = TimeSpan.FromSeconds(Conf.Instance.AllianceRaidConstant.WarpGateChargeTimeSeconds);
                    // For example, with SecondsCharged of 600, a charge started 300 seconds ago
                    // and a charge time of 1800, the gate has 900 seconds charged, so
                    // TimeTillCharged becomes 900 and the status is WarpGateNotCharged.
                    var chargedinseconds = (ServerTime.UtcNow - Data.WarpGateCharge.ChargeStarted) + secondsCharged;
                    if (chargedinseconds < chargeTime)
                    {
                        TimeTillCharged = (float)(chargeTime - chargedinseconds).TotalSeconds;
                        return CapabilityStatus.WarpGateNotCharged;
                    }
                }
                else
                {
                    // With no charge record the gate counts as uncharged and TimeTillCharged is
                    // left unchanged.
                    return CapabilityStatus.WarpGateNotCharged;
                }

                // The raid cost is a single constant, unlike the level-based attack cost.
                var allianceCreditBalance = Conf.Instance.AllianceRaidConstant.RaidCost <= Data.OwnAlliance.AllianceCredit;
                if (!allianceCreditBalance)
                {
                    return CapabilityStatus.NotEnoughAllianceCredit;
                }
            }
            else
            {
                return CapabilityStatus.NoWarpGate;
            }
            return CapabilityStatus.Ok;
        }

        private CapabilityStatus SolveDeactivateAbleStatus()
        {
            // Counts stations that are deactivating or inactive, plus relics in states 1 or 2.
            var tooMuchDeactivated = 0;
            if (Data.OwnStations != null)
            {
                foreach (var ownStation in Data.OwnStations)
                {
                    if (ownStation.State == (byte)CommonData.TypeEnums.StationState.DeactivateCharging ||
                        ownStation.State == (byte)CommonData.TypeEnums.StationState.Inactive)
                        tooMuchDeactivated++;
                }
            }
            if (Data.OwnRelics != null)
            {
                foreach (var item in Data.OwnRelics)
                {
                    if (item.State == 1 ||
                        item.State == 2)
                        tooMuchDeactivated++;
                }
            }

            // A single match is enough; for example, one inactive station gives a count of 1 and
            // TooManyDeactivated.
            if (tooMuchDeactivated > 0)
            {
                return CapabilityStatus.TooManyDeactivated;
            }
            return CapabilityStatus.Ok;
        }

        private CapabilityStatus SolveStartHealStatus()
        {
            if (Data.OwnStations == null) return CapabilityStatus.Invalid;
            AllianceStationCommon bank = null;
            foreach (var ownStation in Data.OwnStations)
            {
                if (ownStation.SubType == (byte)CommonData.TypeEnums.AllianceStationType.BankStation)
                {
                    bank = ownStation;
                }
            }

            if (bank == null) return CapabilityStatus.Invalid;
            if (bank.State == (byte)CommonData.TypeEnums.StationState.Broken ||
                bank.State == (byte) CommonData.TypeEnums.StationState.OutOfEnergy)
            {
                return CapabilityStatus.BankBroken;
            }

            if (bank.State == (byte)CommonData.TypeEnums.StationState.Inactive)
            {
                return CapabilityStatus.BankInactive;
            }
            // Unlike the other checks, a null OwnAlliance skips the credit test here instead of
            // throwing.
            if (Data.OwnAlliance != null && Data.OwnAlliance.AllianceCredit < Conf.Instance.AllianceRaidConstant.StartHealCost)
            {
                return CapabilityStatus.NotEnoughAllianceCredit;
            }
            return CapabilityStatus.Ok;
        }

        private bool SolveHasOwnRaidGoingOnForThisStation()
        {
            if (Data.OwnAttackRaids != null)
            {
                foreach (var item in Data.OwnAttackRaids)
                {
                    // Uses the same three conditions as the raid search in SolveAttackableStatus.
                    if (item.TargetId == Data.Permission.Station.Id &&
                       !item.IsCompleted &&
                       item.AttackerAllianceId == Data.OwnAlliance.Id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }

    /// <summary>
    /// Holds the inputs the caller gathers before building a CapabilityCollection. A null
    /// OwnStations makes the attack, raid and heal checks return Invalid, while null raid or relic
    /// arrays are treated as empty or as no raid.
    /// </summary>
    public class CapabilityCollectionData
    {
       
        public CapabilityCollectionData()
        {
       
        }

        public PermissionCollection Permission { get; set; }

        public AllianceCommon OwnAlliance { get; set; }

        public AllianceStationCommon[] OwnStations { get; set; }

        public RelicCommon[] OwnRelics { get; set; }

        public AllianceRaidCommon[] OwnAttackRaids { get; set; }

        public AllianceRaidCommon[] StationDefRaids { get; set; }

        public RaidParticipantCommon OwnParticipantCommon { get; set; }

        public WarpGateChargeCommon WarpGateCharge { get; set; }

        public RaidAttackCommon LastRaidAttack { get; set; }
    }
}
