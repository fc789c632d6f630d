/*
 * List entry for one tutorial help: DisplayData shows the help's name, and ViewTutorial shows that
 * help message again with the random character voice sound.
 */
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Tutorial.PopupSystem;
using UnityEngine;
using LpClient.Audio;

namespace LpClient.UIRevamped.TutorialReview
{
    public class TutorialReviewEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel NameLabel;
        public UIButton ViewTutorialButton;

        private TutorialReviewEntryData _data;

        public void DisplayData(object o)
        {
            // Other objects are ignored and the previous data is kept; ViewTutorial needs a
            // matching DisplayData call first.
            if (o is TutorialReviewEntryData)
            {
                _data = (TutorialReviewEntryData)o;
                NameLabel.text = _data.HelpName;
            }
        }

        public void ViewTutorial()
        {
            Sini.Instance.ShowMessage(_data.Type, SoundName.CharacterVoice_Random);
        }
    }
}
