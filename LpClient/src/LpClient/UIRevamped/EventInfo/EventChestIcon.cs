/*
 * Shows the sprite for an event chest reward type, found in an inspector array of type and sprite
 * pairs, and remembers the last type given.
 */
using CommonData.TypeEnums.Events;
using System;
using UnityEngine;

namespace LpClient.UIRevamped.EventInfo
{
    public class EventChestIcon : MonoBehaviour 
    {
        public EventChestRewardIcon[] ChestIcons;

        [Header("Controlled Sprite")]
        public UI2DSprite Sprite;

        private EventChestRewardType _currentType;

	    public EventChestRewardType CurrentType {
		    get { return _currentType; }
		    set { _currentType = value; }
	    }

	    /// <summary>
	    /// The first entry with the matching type supplies the sprite, and no match clears it. An
	    /// unassigned Sprite is skipped, and CurrentType is updated either way.
	    /// </summary>
	    public void SetIcon(EventChestRewardType type)
        {
            Sprite icon = null;
            foreach (EventChestRewardIcon iconSprite in ChestIcons)
            {
                if (iconSprite.Type == type)
                {
                    icon = iconSprite.Icon;
                    break;
                }
            }

            if (Sprite != null)
            {
                Sprite.sprite2D = icon;
            }

            CurrentType = type;
        }

        [Serializable]
        public class EventChestRewardIcon 
        {
            public EventChestRewardType Type;
            public Sprite Icon;
        }
    }
}
