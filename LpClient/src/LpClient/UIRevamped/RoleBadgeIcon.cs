/*
 * Shows an alliance role as a tinted badge sprite with a localized tooltip, using a serialized
 * role-to-badge table.
 */
using CommonData.TypeEnums;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class RoleBadgeIcon : MonoBehaviour
    {
        [System.Serializable]
        public class RoleBadge
        {
            public AllianceRoleType Role;
            public Sprite BadgeSprite;
            public Color TintColor;
        }

        public RoleBadge[] RoleBadges;

        [UnityEngine.Header("Controlled reference")]
        public UI2DSprite Sprite;
        public UILabel RoleBadgeToolTip;

        public void SetIcon(AllianceRoleType role)
        {
            // There is no break, so every entry for the role is applied and the last one wins; a
            // role absent from RoleBadges leaves sprite, color and tooltip unchanged.
            foreach (RoleBadge badge in RoleBadges)
            {
                if (badge.Role == role)
                {
                    Sprite.sprite2D = badge.BadgeSprite;
                    Sprite.color = badge.TintColor;

                    string roleTooltip;
                    switch (role)
                    {
                        // Harvester shows the member tooltip text.
                        case AllianceRoleType.Harvester:
                            roleTooltip = LocalizationManager.Instance.UITexts.AllianceRoleMemberToolTip;
                            break;
                        case AllianceRoleType.Constructor:
                            roleTooltip = LocalizationManager.Instance.UITexts.AllianceRoleConstructorToolTip;
                            break;
                        case AllianceRoleType.Officer:
                            roleTooltip = LocalizationManager.Instance.UITexts.AllianceRoleOfficerToolTip;
                            break;
                        case AllianceRoleType.Negotiator:
                        // Negotiator and CoLeader share the leader tooltip; any other role found
                        // in the table gets an empty tooltip.
                        case AllianceRoleType.CoLeader:
                            roleTooltip = LocalizationManager.Instance.UITexts.AllianceRoleLeaderToolTip;
                            break;
                        default:
                            roleTooltip = string.Empty;
                            break;
                    }

                    RoleBadgeToolTip.text = roleTooltip;
                }
            }
        }
    }

}
