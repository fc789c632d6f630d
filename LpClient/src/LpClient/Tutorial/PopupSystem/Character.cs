/*
 * Drives a speaking tutorial character. A caller passes a message key and an array of lines, and
 * the key's PlayerPrefs flag decides whether a first-time sequence is skipped. The lines are
 * queued on a stack so they come out in array order. Spawning waits in a coroutine until the game
 * state manager exists and no loading screen is showing. The popup prefab is then placed under the
 * UI root, and its Next button pops one line per click with a voice; once the stack is empty the
 * next click destroys the popup and raises OnCharacterDestroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.RelicEvents;
using LpClient.GameState;
using LpClient.GameSystems.Campaign;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.PopupSystem
{
    public abstract class Character : MonoBehaviour
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action<string> OnShowMessage = messageType => { };
        public event Action<string> OnCharacterDestroyed = messageType => { };

        public GameObject CharacterPrefab;
        /// <summary>
        /// SetCharacterOffset reads x as the left offset, y as the right, z as the target bottom
        /// and w as the top, all relative to the UI root.
        /// </summary>
        public Vector4 CharacterAnchorToUiRoot;

        public abstract Common.Enum.CharacterType CharacterType { get; }
        /// <summary>
        /// Becomes true as soon as a spawn is queued, before the popup exists, and false only when
        /// a spawned popup is destroyed.
        /// </summary>
        public bool IsShowing { get; private set; }

        private readonly Stack<string> _messagesStack = new Stack<string>();
        protected readonly List<SoundName> CharacterVoicesPool = new List<SoundName>();

        private System.Random _rand;
        private SoundName _currentVoice;
        private CharacterPopup _currentCharacterMessagePopup;
        private string _currentMessageType;
        private Coroutine _spawnCoroutine;

        protected virtual void Awake()
        {
            IsShowing = false;

            InitCharacterVoicesPool();
        }

        protected abstract void InitCharacterVoicesPool();

        public abstract void ResetShownStatus();

        /// <summary>
        /// Writes 0 under every name in the given enum, so IsMessageShownAlready reports false for
        /// each of them again.
        /// </summary>
        protected void ResetShownStatus(Type messageType)
        {
            foreach (var messageName in Enum.GetValues(messageType))
            {
                PlayerPrefs.SetInt(messageName.ToString(), 0);
            }
        }

        /// <summary>
        /// PlayerPrefs returns 0 for a key never written, so unknown keys count as not shown and
        /// any nonzero value counts as shown.
        /// </summary>
        protected bool IsMessageShownAlready(string messageType)
        {
            var result = PlayerPrefs.GetInt(messageType) == 0;
            return !result;
        }

        /// <summary>
        /// Always passes forceShowing, so the sequence plays even when the key is already marked
        /// shown.
        /// </summary>
        public void ShowMessage(string messageType, string[] messages, SoundName voice = SoundName.CharacterVoice_Random)
        {
            ShowFirstTimeMessage(messageType, messages, voice, true);
        }

        protected void ShowFirstTimeMessage(string messageType, string[] messages,
            SoundName voice = SoundName.CharacterVoice_Random, bool forceShowing = false)
        {
            // This runs before the shown check, so the campaign dialogue counter is reset to 1
            // even when the sequence is then skipped.
            if (CampaignCache.IsCampaignDialogue(messageType))
            {
                CampaignCache.CurrentCampaignDialogueEntryNumber = 1;
            }

            var firstTime = !IsMessageShownAlready(messageType);
            if (!firstTime && !forceShowing)
            {
                return;
            }

            // Null or empty lines return before the key is marked shown, so the first-time flag
            // stays unset.
            if (messages == null || messages.Length == 0)
            {
                return;
            }

            // A popup already on screen is destroyed first, which raises OnCharacterDestroyed with
            // the previous key, since _currentMessageType is not yet replaced.
            if (_currentCharacterMessagePopup != null)
            {
                DestroyCurrentCharacter();
            }

            // The key is marked shown when the sequence is queued, not when the player finishes
            // reading it.
            PlayerPrefs.SetInt(messageType, 1);

            _messagesStack.Clear();
            // Pushing from the end makes Pop follow array order: lines a, b, c are pushed as c, b,
            // a and popped starting with a.
            for (var i = messages.Length - 1; i >= 0; i--)
            {
                _messagesStack.Push(messages[i]);
            }
            _currentVoice = voice;
            _currentMessageType = messageType;
            // The seed is the key's hash times the voice value, so within one run the same key and
            // voice produce the same voice sequence.
            _rand = new System.Random(messageType.GetHashCode() * (int)voice);

            // Stopping a pending spawn keeps two coroutines from each creating a popup when
            // messages arrive during loading.
            if (_spawnCoroutine != null)
            {
                StopCoroutine(_spawnCoroutine);
            }
            _spawnCoroutine = StartCoroutine(DelaySpawnCharacter());
        }

        private IEnumerator DelaySpawnCharacter()
        {
            IsShowing = true;

            // Waits frame by frame for the manager instance, then for the loading screen to close,
            // before spawning.
            while (GameStateManager.Instance == null)
            {
                yield return null;
            }
            while (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                yield return null;
            }

            SpawnCharacterMessagePopup();
        }

        protected void SetFirstTimeMessage(string messageType, bool shownState)
        {
            PlayerPrefs.SetInt(messageType, shownState ? 1 : 0);
        }

        public void SetCharacterOffset(Vector2 offset)
        {
            if (_currentCharacterMessagePopup == null)
            {
                return;
            }

            // Re-anchors the popup to the UI root on each call, and offset shifts only the left
            // edge and the target bottom. Example: z of 100 with an offset y of 20 gives a
            // TargetBottomAnchor of 120.
            var widget = _currentCharacterMessagePopup.GetComponent<UIWidget>();
            var character = widget.GetComponent<CharacterPopup>();

            var uiRoot = SingletonMonoBehaviourSimple<UiSpawner>.Instance.UiRoot;
            widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            widget.SetAnchor(uiRoot.transform);
            widget.leftAnchor.absolute = (int)CharacterAnchorToUiRoot.x + (int)offset.x;
            widget.rightAnchor.absolute = (int)CharacterAnchorToUiRoot.y;
            // The bottom edge starts at -2000, and CharacterPopup.RaiseCharacterUp animates it up
            // to TargetBottomAnchor.
            widget.bottomAnchor.absolute = -2000;
            character.TargetBottomAnchor = (int)CharacterAnchorToUiRoot.z + (int)offset.y;
            widget.topAnchor.absolute = (int)CharacterAnchorToUiRoot.w;
            widget.ResetAnchors();
            widget.UpdateAnchors();
        }

        public void ToggleBackgroundOverlay(bool isActive)
        {
            if (_currentCharacterMessagePopup != null)
            {
                _currentCharacterMessagePopup.BackgroundOverlay.gameObject.SetActive(isActive);
            }
        }

        public void ToggleNextMessageOverlay(bool isActive)
        {
            if (_currentCharacterMessagePopup != null)
            {
                _currentCharacterMessagePopup.Next.gameObject.SetActive(isActive);
            }
        }

        public void DestroyCurrentCharacter()
        {
            // Does nothing while the spawn is still pending, because the popup field is set only
            // at spawn.
            if (_currentCharacterMessagePopup != null)
            {
                NGUITools.Destroy(_currentCharacterMessagePopup.gameObject);
                _currentCharacterMessagePopup = null;
                IsShowing = false;
                OnCharacterDestroyed(_currentMessageType);
            }
        }

        private void SpawnCharacterMessagePopup()
        {
            _currentCharacterMessagePopup = SingletonMonoBehaviourSimple<UiSpawner>.Instance
                .SpawnUiPrefab(CharacterPrefab, true).GetComponent<CharacterPopup>();

            // Each Next click advances one line, and the click after the last line destroys the
            // popup.
            _currentCharacterMessagePopup.Next.onClick.Add(new EventDelegate(HandleNextMessage));
            SetCharacterOffset(Vector2.zero);
            // Shows the first line at once, without waiting for a click.
            HandleNextMessage();
        }

        private void HandleNextMessage()
        {
            if (_messagesStack.Count > 0)
            {
                NextMessage();
            }
            else
            {
                DestroyCurrentCharacter();
            }
        }

        private void NextMessage()
        {
            // When the random voice is requested, a pool voice is picked before playing.
            // _currentVoice then holds a pool voice, so later lines skip this branch.
            if (_currentVoice == SoundName.CharacterVoice_Random)
            {
                NextVoice();
            }

            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(_currentVoice);
            _currentCharacterMessagePopup.Message.text = _messagesStack.Pop();
            // Pre-rolls the voice for the next line so consecutive lines differ. With a fixed
            // voice, only the first line uses that voice and later lines play pool voices.
            NextVoice();
            OnShowMessage(_currentMessageType);

            // Counts up once per shown line, starting from the 1 set when the sequence was queued.
            if (CampaignCache.IsCampaignDialogue(_currentMessageType))
            {
                CampaignCache.CurrentCampaignDialogueEntryNumber++;
            }
        }

        private void NextVoice()
        {
            // An empty pool leaves the voice unchanged.
            if (CharacterVoicesPool.Any())
            {
                var prevVoice = _currentVoice;
                // Rerolls until the voice differs from the previous one, when the pool holds a
                // different voice.
                while (prevVoice == _currentVoice && CharacterVoicesPool.Any(v => v != prevVoice))
                {
                    _currentVoice = CharacterVoicesPool[_rand.Next(0, CharacterVoicesPool.Count)];
                }
            }
        }
    }
}
