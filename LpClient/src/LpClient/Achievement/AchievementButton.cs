/*
 * Shows a badge with the number of claimable achievements, read from the shared controller held in
 * ClientCache, and opens the achievement panel on Display. It subscribes to the controller's
 * unlock and claim events once, either in Awake or on the first OnEnable after the controller
 * exists. It recounts on every event and unsubscribes when destroyed.
 */
using LpClient.GameEvents;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Achievement
{
    public class AchievementButton : MonoBehaviour
    {
        public UILabel TotalCountLabel;
        public Transform TotalCountContainer;

        private AchievementDisplayer _achievement;
        private int _cachedAmount;
        private bool _initDone;

        private AchievementController _controller
        {
            get { return ClientCache.AchievementController; }
        }

        //INIT
        private void Awake()
        {
            // Hidden before the controller check, so the badge stays invisible until a count has
            // actually been read.
            this.TotalCountContainer.SetState( false);
            if (_controller == null)
            {
                return;
            }
            Initialize();
        }
        private void OnEnable()
        {
            // Covers the case where the controller did not exist yet at Awake; _initDone keeps a
            // second enable from subscribing the handlers twice.
            if (!_initDone && _controller != null)
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            _controller.OnAchievementUnlocked += AchievementUnlocked;
            _controller.OnAchievementClaimed += AchievementClaimed;
            _initDone = true;
            UpdateUnclaimedAchievementCount();
        }

        private void OnDestroy()
        {
            if (_controller != null)
            {
                _controller.OnAchievementUnlocked -= AchievementUnlocked;
                _controller.OnAchievementClaimed -= AchievementClaimed;
            }
        }

        //LOGIC
        public void UpdateUnclaimedAchievementCount()
        {
            // The count is rebuilt from the full achievement list on every call rather than
            // adjusted by one, so repeated events cannot drift it.
            _cachedAmount = _controller.GetUnclaimedAchievementCount();
            this.TotalCountLabel.text = FormatNumber(_cachedAmount);
            // The badge is shown only for a positive count.
            this.TotalCountContainer.SetState( _cachedAmount > 0);
        }

        private void AchievementUnlocked()
        {
            UpdateUnclaimedAchievementCount();
            _initDone = true;
        }

        /// <summary>
        /// Recounts from the controller, since a claimed achievement whose next tier is complete
        /// stays claimable.
        /// </summary>
        void AchievementClaimed()
        {
            UpdateUnclaimedAchievementCount();
        }

        //FUNCTIONAL
        public void Display()
        {
            _achievement = UiSpawner.Instance.Spawn<AchievementDisplayer>(true);
            _achievement.SetState( true);
        }

        /// <summary>
        /// Counts up to 99 print as digits, e.g. 42 gives "42", and anything larger gives "+". The
        /// "#" format prints an empty string for 0, but the container is hidden then anyway.
        /// </summary>
        private string FormatNumber(int number)
        {
            return (number <= 99) ? number.ToString("#") : "+";
        }
    }
}
