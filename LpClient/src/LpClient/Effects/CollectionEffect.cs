/*
 * Sets the currency icon shown by a collection effect and passes the icon's 2D sprites to the
 * Bezier component on the same object, so they fade with its alpha curve.
 */
using LpClient.Combat.UI;
using UnityEngine;
using CommonData.TypeEnums;

namespace LpClient.Effects
{
    public class CollectionEffect : AbstractUIDisplayer
    {
        /// <summary>
        /// Handles display of collection animation
        /// </summary>
        public CurrencyAnimation CurrencyIcon;

        public void Set(CurrencyType currencyType)
        {
            CurrencyIcon.Display(currencyType);
            UI2DSprite [] textures = CurrencyIcon.GetComponentsInChildren<UI2DSprite>();
            GetComponent<Bezier>().Ui2DSprites = textures;
        }
    }
}
