/*
 * Snapshots the onClick delegates of NGUI buttons so a tutorial can strip, hide and later restore
 * them. SaveNguiButtonDelegates must come first, because every other per-button method ignores
 * buttons that were never saved. RestoreAllNguiButtons puts each saved button back to its snapshot
 * and shows it.
 */
using System;
using System.Collections.Generic;

namespace LpClient.Tutorial
{
    public class TutorialButtonStorage
    {
        /// <summary>
        /// Snapshot lists are separate from button.onClick, so clearing a button's handlers leaves
        /// its copy intact; entries are never removed.
        /// </summary>
        private readonly Dictionary<UIButton, List<EventDelegate>> _nguiButtonDelegatesStorage;

        public TutorialButtonStorage()
        {
            _nguiButtonDelegatesStorage = new Dictionary<UIButton, List<EventDelegate>>();
        }

        public void HideNguiButton(UIButton button)
        {
            if (!_nguiButtonDelegatesStorage.ContainsKey(button))
                return;
            HandleButtonState(button, () => button.gameObject.SetActive(false));
        }

        public void ShowNguiButton(UIButton button)
        {
            if (!_nguiButtonDelegatesStorage.ContainsKey(button))
                return;
            HandleButtonState(button, () => button.gameObject.SetActive(true));
        }

        public void SaveNguiButtonDelegates(UIButton button)
        {
            // Only the first save counts; later saves keep the original snapshot even if onClick
            // has changed since.
            if (!_nguiButtonDelegatesStorage.ContainsKey(button))
            {
                _nguiButtonDelegatesStorage.Add(button, new List<EventDelegate>());
                _nguiButtonDelegatesStorage[button].AddRange(button.onClick);
            }
        }

        public void LoadNguiButtonDelegates(UIButton button)
        {
            if (!_nguiButtonDelegatesStorage.ContainsKey(button))
                return;
            HandleButtonState(button, () =>
            {
                // Clearing before re-adding keeps repeated loads from duplicating handlers.
                ClearNguiButtonDelegates(button);
                button.onClick.AddRange(_nguiButtonDelegatesStorage[button]);
            });
        }

        public void ClearNguiButtonDelegates(UIButton button)
        {
            if (!_nguiButtonDelegatesStorage.ContainsKey(button))
                return;
            HandleButtonState(button, () =>  button.onClick.Clear());
        }

        public void RestoreAllNguiButtons()
        {
            foreach (UIButton button in _nguiButtonDelegatesStorage.Keys)
            {
                LoadNguiButtonDelegates(button);
                ShowNguiButton(button);
            }
        }

        private void HandleButtonState(UIButton button, Action handleButton)
        {
            // Unity's overloaded null check also catches destroyed buttons that are still held as
            // dictionary keys.
            if (button == null)
                return;
            handleButton();
        }
    }
}
