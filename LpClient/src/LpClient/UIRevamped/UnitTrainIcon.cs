/*
 * Extends UnitIcon so that setting a type also tints every border icon's UI2DSprite with the first
 * colour listed for that type in SpriteColors, or black when none matches.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class UnitTrainIcon : UnitIcon
	{
		[Serializable]
		public class UnitIconSpriteColor
		{
			public UnitType Type;
			public Color SpriteColor;
		}

		public List<UnitIconSpriteColor> SpriteColors;
		public List<UnitIcon> BorderIcons;

		public override void SetIcon(UnitType type)
		{
			base.SetIcon(type);

			Color colorToUse = Color.black;

			foreach(UnitIconSpriteColor unitIconSelectSpriteColor in SpriteColors)
			{
				if(unitIconSelectSpriteColor.Type == type)
				{
					colorToUse = unitIconSelectSpriteColor.SpriteColor;
					break;
				}
			}

			foreach (var borderIcon in BorderIcons)
			{
				borderIcon.Sprite.color = colorToUse;
			}
		}
	}
}
