/*
 * Builds a fixed table of which station actions a player may take. The constructor derives the
 * player's role from the membership, using NotSet when there is none. It derives the player's
 * relation to the station as own alliance, other alliance or none, then asks PermissionMap about
 * every Permission value. GetAllowed reads the table and returns false for values it doesn't hold.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GUI.AllianceStationUI;

namespace LpClient.AllianceStation.Access
{
    public class PermissionCollection
    {
        private readonly Dictionary<Permission, bool> _permissions = new Dictionary<Permission, bool>();

        public PermissionCollection(PlayerCommon player, AllianceStationCommon station, AllianceMemberCommon memberShip)
        {
            
            Player = player;
            Station = station;
            MemberShip = memberShip;

            if (MemberShip != null)
            {
                // Converts the role by numeric value.
                RoleStatus = (AllianceRoleType) MemberShip.RoleType;
            }
            else
                RoleStatus = AllianceRoleType.NotSet;

            // player must not be null, and station is read here whenever the player has an
            // alliance.
            if (player.AllianceId != Guid.Empty)
            {
                AllianceStatus = player.AllianceId == station.AllianceId
                    ? AllianceState.InYourAlliance
                    : AllianceState.InOtherAlliance;
            }
            else
                AllianceStatus = AllianceState.NonAlliance;

            // Enum.GetValues yields every defined value, so each Permission gets an entry; two
            // names sharing one value would make Add throw.
            foreach (Permission value in Enum.GetValues(typeof(Permission)))
            {
                _permissions.Add(value, PermissionMap.HasPermission(value, station, RoleStatus, AllianceStatus));
            }
        }

        public StationState StationStateStatus
        {
            get
            {
                if (Station != null)
                {
                    return (StationState) Station.State;
                }
                // Without a station this returns the enum's zero value.
                return default(StationState);
            }
        }

        public AllianceRoleType RoleStatus { get; private set; }

        public AllianceState AllianceStatus { get; private set; }

        public PlayerCommon Player { get; private set; }

        public AllianceStationCommon Station { get; private set; }

        public AllianceMemberCommon MemberShip { get; private set; }

        public bool GetAllowed(Permission p)
        {
            if (_permissions.ContainsKey(p))
            {
                return _permissions[p];      
            }
            return false;
        }
    }
}
