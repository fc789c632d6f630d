/*
 * Sets an NGUI sprite to the image listed for an event subtype; SetIcon can be overridden.
 */
using CommonData.TypeEnums.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class EventIcon : MonoBehaviour
	{
		public List<EventIconSprite> Sprites;
	    
		[Header("Controlled Sprite")]
		public UI2DSprite Sprite;

		/// <summary>
		/// The first matching entry wins and no match clears the sprite. Sprite is not null-checked
		/// here, so it must be assigned.
		/// </summary>
		public virtual void SetIcon(EventSubType type)
		{
			Sprite icon = null;
			foreach (EventIconSprite iconSprite in Sprites)
			{
				if (iconSprite.Type == type)
				{
					icon = iconSprite.Sprite;
					break;
				}
			}

			Sprite.sprite2D = icon;
		}

		[Serializable]
		public class EventIconSprite
		{
			public EventSubType Type;
			public Sprite Sprite;
		}
	}
}
