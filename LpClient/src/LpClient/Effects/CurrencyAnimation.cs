/*
 * Shows the icon animation for one currency. Display first deactivates all five icon objects
 * through Reset, then activates the one that matches the requested currency type. A currency type
 * with no case in the switch throws an exception.
 */
using System;
using CommonData.TypeEnums;
using UnityEngine;

namespace LpClient.Effects
{
    public class CurrencyAnimation : MonoBehaviour
    {
        /// <summary>
        /// All five objects must be assigned in the inspector, because Reset calls SetActive on
        /// each one and a missing one breaks every Display call.
        /// </summary>
        public GameObject CreditAnimation;
        public GameObject PlasticAnimation;
        public GameObject AlloyAnimation;
        public GameObject ExoAnimation;
        public GameObject GemAnimation;

        /// <summary>
        /// Turns all icons off so exactly one is shown after Display.
        /// </summary>
        void Reset()
        {
            CreditAnimation.SetActive(false);
            PlasticAnimation.SetActive(false);
            AlloyAnimation.SetActive(false);
            ExoAnimation.SetActive(false);
            GemAnimation.SetActive(false);
        }

        public void Display(CurrencyType currencyType)
        {
            // Hiding everything first matters: a call with Credit after one with Gem leaves only
            // the Credit icon active.
            Reset();
            switch (currencyType)
            {
                case CurrencyType.Credit:
                    CreditAnimation.SetActive(true);
                    break;

                case CurrencyType.Plastic:
                    PlasticAnimation.SetActive(true);
                    break;

                case CurrencyType.Alloy:
                    AlloyAnimation.SetActive(true);
                    break;

                case CurrencyType.Exo:
                    ExoAnimation.SetActive(true);
                    break;

                case CurrencyType.Gem:
                    GemAnimation.SetActive(true);
                    break;

                default:
                    // Any currency without its own icon throws instead of showing nothing.
                    throw new ArgumentOutOfRangeException("currencyType", currencyType, null);
            }
        }
    }
}
