/*
 * Plays localized dialogues one entry at a time through child Character components, keyed by
 * CharacterType. A dialogue can be forced or first-time-only: first-time dialogues are skipped
 * once their key holds a non-zero PlayerPrefs value and are marked after they play. While a
 * campaign dialogue plays, its key and entry number are published on CampaignCache.
 * CampaignDialogueEndedEvent fires when the coroutine finishes, whether or not anything was shown.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Enum;
using Common.Localization;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Localization;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameSystems.Campaign
{
    public class DialogSystem : SingletonMonoBehaviourSimple<DialogSystem>
    {
        public bool IsShowing
        {
            get { return _currentCharacter != null && _currentCharacter.IsShowing; }
        }

        protected override void Awake()
        {
            base.Awake();

            // Dictionary.Add throws on a second child with the same CharacterType, so each type
            // may appear only once below this object.
            _characters = new Dictionary<CharacterType, Character>();
            var characters = GetComponentsInChildren<Character>();
            foreach (var character in characters)
            {
                _characters.Add(character.CharacterType, character);
            }
        }

        public void SendTestDialog()
        {
            ShowDialog("SecondCampaignMissionChallenge");
        }

        public static void ToggleAllDialogShownStatus(bool isShown)
        {
            var dialogs = LocalizationManager.Instance.DialogMessages;
            foreach(var dialog in dialogs)
            {
                ToggleDialogShownStatus(dialog.Type, isShown);
            }
        }

        public static void ToggleDialogShownStatus(string dialogType, bool isShown)
        {
            // Stores 1 for shown and 0 for not shown under the dialogue key itself.
            PersistentData.SaveData(dialogType, isShown ? 1 : 0);
        }

        public void ShowDialog(string type)
        {
            StartCoroutine(ShowDialogCoroutine(type, true));
        }

        public void ShowFirstTimeDialog(string type)
        {
            StartCoroutine(ShowDialogCoroutine(type, false));
        }

        public bool IsDialogShownAlready(string dialogueType)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a dialogue that was never
            // recorded counts as not shown.
            var isNotShownYet = PlayerPrefs.GetInt(dialogueType) == 0;
            return !isNotShownYet;
        }

        IEnumerator ShowDialogCoroutine(string dialogType, bool forceShowing)
        {
            // Waits one frame before checking or showing anything.
            yield return null;

            if (!string.IsNullOrEmpty(dialogType))
            {
                var isFirstTime = !IsDialogShownAlready(dialogType);
                if (isFirstTime || forceShowing)
                {
                    DialogLocalizationData localization = LocalizationManager.Instance.GetDialogLocalizationData(dialogType);

                    if (localization != null && localization.DialogEntries != null)
                    {
                        for (var i = 0; i < localization.DialogEntries.Length; i++)
                        {
                            if (CampaignCache.IsCampaignDialogue(dialogType))
                            {
                                // The entry number is 1-based: the first entry sets 1.
                                CampaignCache.CurrentCampaignDialogueNumber = i + 1;
                                CampaignCache.CurrentCampaignDialogueType = dialogType;
                            }

                            DialogEntry dialogEntry = localization.DialogEntries[i];
                            _currentCharacter = GetCharacter(dialogEntry.Character);
                            _currentCharacter.ShowMessage(dialogType, dialogEntry.Messages, SoundName.CharacterVoice_Random);

                            // Polls once per frame until the character finishes, so entries play
                            // strictly in order.
                            while (_currentCharacter.IsShowing)
                            {
                                yield return null;
                            }
                        }

                        // Forced playback never marks the key, so a later first-time request still
                        // shows a dialogue that is not already marked.
                        if (!forceShowing)
                        {
                            PlayerPrefs.SetInt(dialogType, 1);
                        }
                    }
                }
            }
            // Fires on every path, including an empty key, a dialogue already shown, or missing
            // localization data.
            Events.Fire(new CampaignDialogueEndedEvent());
        }

        Character GetCharacter(CharacterType characterType)
        {
            Character character;
            // Returns null when no child character has that type.
            _characters.TryGetValue(characterType, out character);
            return character;
        }

        Dictionary<CharacterType, Character> _characters;
        Character _currentCharacter;

    }
}
