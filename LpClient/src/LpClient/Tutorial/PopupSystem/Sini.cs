/*
 * Sini version of Character. It sets the static Instance on Awake and fills the voice pool with
 * seven Sini sounds for NextVoice to pick from. It also maps SiniHelp values to PlayerPrefs keys
 * and localised lines.
 */
using Common.Enum;
using Common.Localization;
using LpClient.Audio;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.Tutorial.PopupSystem
{
    public class Sini : Character
    {
        public static Sini Instance;

        public override Common.Enum.CharacterType CharacterType
        {
            get { return Common.Enum.CharacterType.Sini; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Assigned after base.Awake has filled the pool, and a later Sini that wakes replaces
            // the reference.
            Instance = this;
        }

        protected override void InitCharacterVoicesPool()
        {
            CharacterVoicesPool.Add(SoundName.SiniVoice_Neutral);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Telling);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Demanding);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Asking_1);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Asking_2);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Asking_3);
            CharacterVoicesPool.Add(SoundName.SiniVoice_Asking_4);
        }

        public override void ResetShownStatus()
        {
            // Resets every SiniHelp name, matching the enum ToString keys that the wrappers below
            // use.
            ResetShownStatus(typeof(SiniHelp));
        }

        public bool IsMessageShownAlready(SiniHelp type)
        {
            return IsMessageShownAlready(type.ToString());
        }

        public void SetFirstTimeMessage(SiniHelp type, bool shownState)
        {
            SetFirstTimeMessage(type.ToString(), shownState);
        }

        public void ShowMessage(SiniHelp type, SoundName voice = SoundName.CharacterVoice_Random)
        {
            ShowMessage(type.ToString(), GetLocalizationMessage(type), voice);
        }

        /// <summary>
        /// Unlike ShowMessage, this plays only when the key is not yet marked shown, unless
        /// forceShowing is true.
        /// </summary>
        public void ShowFirstTimeMessage(SiniHelp type, SoundName voice = SoundName.CharacterVoice_Random, bool forceShowing = false)
        {
            ShowFirstTimeMessage(type.ToString(), GetLocalizationMessage(type), voice, forceShowing);
        }

        private string[] GetLocalizationMessage(SiniHelp type)
        {
            SiniHelpLocalizationData data = LocalizationManager.Instance.GetSiniHelpLocalizationData(type);
            // Missing localisation data yields null, so the base class returns before marking the
            // key shown.
            return data != null ? data.Messages : null;
        }
    }
}
