/*
 * Push message for a change to an alliance member's role. It carries the new role, a name, and the
 * target player's id and name. Every property is write-only and stores into a private field, so
 * none of the values can be read back through public members.
 */
using CommonData.TypeEnums;
using System;

namespace CommonData.PushMessageModels
{
    public class AlliancePlayerRoleChangePushMessage
    {
        private AllianceRoleType _role;
        private string _name;
        private string _targetName;
        private Guid _targetPlayerId;

        public AlliancePlayerRoleChangePushMessage(AllianceRoleType role, string name, Guid targetPlayerId, string targetName)
        {
            Role = role;
            Name = name;
            TargetName = targetName;
            TargetPlayerId = targetPlayerId;
        }

        public AllianceRoleType Role
        {
            set
            {
                _role = value;
            }
        }

        public string Name
        {
            set
            {
                _name = value;
            }
        }

        public string TargetName
        {
            set
            {
                _targetName = value;
            }
        }

        public Guid TargetPlayerId
        {
            set
            {
                _targetPlayerId = value;
            }
        }
    }
}
