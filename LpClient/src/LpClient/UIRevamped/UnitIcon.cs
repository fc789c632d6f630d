/*
 * Maps a unit type to a sprite through the serialized Sprites list. SetIcon takes the first entry
 * whose type matches and assigns its sprite to the controlled UI2DSprite, or null when no entry
 * matches.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class UnitIcon : MonoBehaviour
	{
		[Serializable]
		public class UnitIconSprite
		{
			public UnitType Type;
			public Sprite Sprite;
		}

		public List<UnitIconSprite> Sprites;

		[Header("Controlled Sprite")]
		public UI2DSprite Sprite;

		public virtual void SetIcon(UnitType type)
		{
			Sprite spriteToUse = null;
			
			foreach (UnitIconSprite unitIconSprite in Sprites)
			{
				if(unitIconSprite.Type == type)
				{
					spriteToUse = unitIconSprite.Sprite;
					break;
				}
			}

			Sprite.sprite2D = spriteToUse;
		}
	}
}
