/*
 * Decides whether an alliance-station action is allowed by crossing three tables: the actions each
 * station state permits, the actions each alliance state permits, and the role types that may
 * perform each action. The role table is built lazily from configured integer role arrays the
 * first time it is read, plus a fixed role list for Attack. The two state tables are fixed when
 * the type is initialised. The full check requires all three lookups to agree, while the shorter
 * overload consults only the role table.
 */
namespace LpClient.AllianceStation.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using CommonData.EntityCommons;
    using CommonData.TypeEnums;

    using Common.Constants;


    using LpClient.GUI.AllianceStationUI;

    /// <summary>
    /// Everything here is static, so the tables are shared by every caller for the life of the
    /// process.
    /// </summary>
    public class PermissionMap
    {
        /// <summary>
        /// Role table keyed by permission. The getter fills the backing field on first read, so
        /// Conf.Instance must be ready before any permission check runs. Later reads return the
        /// same dictionary without touching the configuration again.
        /// </summary>
        private static Dictionary<Permission, List<AllianceRoleType>> _rolePermissions
        {
            get
            {
                if (__rolePermissions == null)
                {

                    // The table is filled in a local dictionary and assigned to the backing field
                    // only at the end, so the cache is never stored half-built.
                    Dictionary<Permission, List<AllianceRoleType>> rolePermissions = new Dictionary<Permission, List<AllianceRoleType>>();
                    // Seven permissions take their allowed roles from configuration. Each
                    // configured value is an int array cast element by element to
                    // AllianceRoleType, so a role absent from the array is refused that
                    // permission.
                    AddPermissionRoles(rolePermissions, Permission.Activate, Conf.Instance.AlliancePermissionConstant.ActivateStation);
                    AddPermissionRoles(rolePermissions, Permission.Deactivate, Conf.Instance.AlliancePermissionConstant.DeactivateStation);
                    AddPermissionRoles(rolePermissions, Permission.ContributeHeal, Conf.Instance.AlliancePermissionConstant.HealStation);
                    AddPermissionRoles(rolePermissions, Permission.StartHeal, Conf.Instance.AlliancePermissionConstant.InitiateHealStation);
                    AddPermissionRoles(rolePermissions, Permission.EditLayout, Conf.Instance.AlliancePermissionConstant.EditStationLayout);
                    AddPermissionRoles(rolePermissions, Permission.StartRaid, Conf.Instance.AlliancePermissionConstant.StartRaid);
                    AddPermissionRoles(rolePermissions, Permission.SellRelic, Conf.Instance.AlliancePermissionConstant.SellRelic);
                    // Attack has no configuration entry and gets a hard-coded list of five roles
                    // instead. Any role type outside these five fails the role part of every
                    // Attack check.
                    rolePermissions.Add(Permission.Attack, new List<AllianceRoleType>()
                                                               {
                                                                   AllianceRoleType.Leader,
                                                                   AllianceRoleType.TemporaryLeader,
                                                                   AllianceRoleType.Constructor,
                                                                   AllianceRoleType.Member,
                                                                   AllianceRoleType.Officer,
                                                               });
                    __rolePermissions = rolePermissions;
                }
                return __rolePermissions;
            }
        }

        /// <summary>
        /// Station-state table: the actions each StationState allows, whoever asks. Activate is
        /// listed only under Active, Inactive and PreActive allow only EditLayout, and Deactivated
        /// and Destroyed allow nothing. So every full check against a station in those last two
        /// states returns false.
        /// </summary>
        private static Dictionary<StationState, List<Permission>> _stationStatePermissions = new Dictionary<StationState, List<Permission>>()
                                                                                                 {
                                                                                                     {
                                                                                                         StationState.Uncolonized, new List<Permission>()
                                                                                                                                         {
                                                                                                                                             Permission.StartRaid,
                                                                                                                                             Permission.Attack,
                                                                                                                                             Permission.ContributeHeal,
                                                                                                                                             Permission.StartHeal,
                                                                                                                                             Permission.Deactivate,
                                                                                                                                             Permission.SellRelic
                                                                                                                                         }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Active, new List<Permission>()
                                                                                                                                  {
                                                                                                                                      Permission.EditLayout,
                                                                                                                                      Permission.Activate,
                                                                                                                                      Permission.SellRelic
                                                                                                                                  }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Repairing, new List<Permission>()
                                                                                                                                          {
                                                                                                                                              Permission.Attack,
                                                                                                                                              Permission.ContributeHeal,
                                                                                                                                              Permission.StartHeal
                                                                                                                                          }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Attackable, new List<Permission>()
                                                                                                                                      {
                                                                                                                                          Permission.StartRaid,
                                                                                                                                          Permission.Attack,
                                                                                                                                          Permission.ContributeHeal,
                                                                                                                                          Permission.StartHeal,
                                                                                                                                          Permission.Deactivate
                                                                                                                                      }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Inactive, new List<Permission>()
                                                                                                                                    {
                                                                                                                                        Permission.EditLayout
                                                                                                                                    }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.PreActive, new List<Permission>()
                                                                                                                                     {
                                                                                                                                         Permission.EditLayout
                                                                                                                                     }
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Deactivated, new List<Permission>()
                                                                                                     },
                                                                                                     {
                                                                                                         StationState.Destroyed, new List<Permission>()
                                                                                                     }
                                                                                                 };

        /// <summary>
        /// Alliance-state table. Internal covers activation, deactivation, layout, healing and
        /// relic sales, External covers only StartRaid and Attack, and NonAlliance grants nothing.
        /// Because the Internal and External lists share no entry, no single AllianceState passes
        /// the full check for both a management action and an attack.
        /// </summary>
        public static Dictionary<AllianceState, List<Permission>> _allianceStatePermissions = new Dictionary<AllianceState, List<Permission>>()
                                                                                                  {
                                                                                                      {
                                                                                                          AllianceState.Internal, new List<Permission>()
                                                                                                                                      {
                                                                                                                                          Permission.Activate,
                                                                                                                                          Permission.Deactivate,
                                                                                                                                          Permission.EditLayout,
                                                                                                                                          Permission.ContributeHeal,
                                                                                                                                          Permission.StartHeal,
                                                                                                                                          Permission.SellRelic
                                                                                                                                      }
                                                                                                      },
                                                                                                      {
                                                                                                          AllianceState.External, new List<Permission>()
                                                                                                                                      {
                                                                                                                                          Permission.StartRaid,
                                                                                                                                          Permission.Attack
                                                                                                                                      }
                                                                                                      },
                                                                                                      {
                                                                                                          AllianceState.NonAlliance, new List<Permission>()
                                                                                                      }
                                                                                                  };
        /// <summary>
        /// Backing store for the _rolePermissions getter; null until that getter first runs.
        /// </summary>
        private static Dictionary<Permission, List<AllianceRoleType>> __rolePermissions;

        /// <summary>
        /// Stores the given roles for one permission, replacing any list already present where
        /// Dictionary.Add would throw on a duplicate key. Example: roles {1, 3} become a
        /// two-element list holding the AllianceRoleType values 1 and 3. A numeric value with no
        /// named enum member is still cast without error.
        /// </summary>
        static void AddPermissionRoles(Dictionary<Permission, List<AllianceRoleType>> dict, Permission permission, int[] roles)
        {
            // Select followed by ToList builds a new list, so the dictionary does not share
            // storage with the configured array.
            var rolesList = roles.Select(role => (AllianceRoleType)role).ToList();
            if (dict.ContainsKey(permission))
            {
                dict[permission] = rolesList;
            }
            else
            {
                dict.Add(permission, rolesList);
            }
        }

        /// <summary>
        /// Full check: the station's state, the role and the alliance state must each allow the
        /// permission. Example: StartRaid on an Attackable station with AllianceState.External
        /// passes the station and alliance tables, so the result depends only on whether
        /// configuration lists the role. The same call with Internal returns false because Internal
        /// lacks StartRaid.
        /// </summary>
        public static bool HasPermission(Permission permission, AllianceStationCommon stationCommon, AllianceRoleType role, AllianceState allianceState)
        {
            // The station's State is cast to StationState and used as a direct index, so a value
            // not among the eight keys throws KeyNotFoundException instead of returning false. The
            // permission and alliance-state lookups below behave the same way for missing keys.
            var station = _stationStatePermissions[(StationState)(stationCommon.State)].Contains(permission);
            // This reads through the lazy getter, so the first call here also builds the role
            // table from configuration.
            var roles = _rolePermissions[permission].Contains(role);
            // Example: ContributeHeal with AllianceState.Internal passes here, but it still needs
            // the station to be Uncolonized, Repairing or Attackable to pass the station test
            // above.
            var allianceStateAllowed = _allianceStatePermissions[allianceState].Contains(permission);
            return station && roles && allianceStateAllowed;
        }

        /// <summary>
        /// Role-only check in which station and alliance state play no part. Unlike the full
        /// overload, a permission with no role entry, or with a null list, yields false instead of
        /// throwing.
        /// </summary>
        public static bool HasPermission(Permission permission, AllianceRoleType role)
        {
            if (_rolePermissions.ContainsKey(permission) && _rolePermissions[permission] != null)
            {
                // Contains compares enum values, so a role listed twice in configuration changes
                // nothing.
                return _rolePermissions[permission].Contains(role);
            }
            return false;
        }

    }
}
