/*
 * Overseer version of Character. It registers itself as the static Instance on Awake and fills the
 * voice pool with three Overseer sounds. It also turns OverseerMessage values into string keys and
 * localised lines for the base class.
 */
using Common.Enum;
using Common.Localization;
using LpClient.Audio;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Tutorial.PopupSystem
{
    public class Overseer : Character
    {
        public static Overseer Instance;

        public override Common.Enum.CharacterType CharacterType
        {
            get { return Common.Enum.CharacterType.Overseer; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Set after base.Awake, so the pool is filled before callers can reach the instance.
            // The last Overseer to wake replaces any earlier one.
            Instance = this;
        }

        protected override void InitCharacterVoicesPool()
        {
            CharacterVoicesPool.Add(SoundName.OverSeerLow);
            CharacterVoicesPool.Add(SoundName.OverSeerNeutral);
            CharacterVoicesPool.Add(SoundName.OverSeerQuestion);
        }

        public override void ResetShownStatus()
        {
            // Resets every OverseerMessage name, which are the same strings the wrappers below use
            // as keys.
            ResetShownStatus(typeof(OverseerMessage));
        }

        public bool IsMessageShownAlready(OverseerMessage type)
        {
            return IsMessageShownAlready(type.ToString());
        }

        public void SetFirstTimeMessage(OverseerMessage type, bool shownState)
        {
            SetFirstTimeMessage(type.ToString(), shownState);
        }

        public void ShowMessage(OverseerMessage type, SoundName voice = SoundName.CharacterVoice_Random)
        {
            ShowMessage(type.ToString(), GetLocalizationMessage(type), voice);
        }

        public void ShowFirstTimeMessage(OverseerMessage type, SoundName voice = SoundName.CharacterVoice_Random, bool forceShowing= false)
        {
            ShowFirstTimeMessage(type.ToString(), GetLocalizationMessage(type), voice, forceShowing);
        }

        private string[] GetLocalizationMessage(OverseerMessage type)
        {
            var data = LocalizationManager.Instance.GetOverseerMessageLocalizationData(type);
            // Missing data yields null lines, which the base class treats as nothing to show and
            // leaves the key unmarked.
            return data != null ? data.Messages : null;
        }
    }
}
