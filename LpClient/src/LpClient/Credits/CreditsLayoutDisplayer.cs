/*
 * Shows the scrolling credits. Each time the object is enabled, it starts the theme music and
 * resets its flag; the label column is built from the configured credits only on the first enable.
 * The container then scrolls up every frame. When the last label has been seen and then leaves
 * view, the object disables itself and moves the container back, which also triggers OnDisable to
 * switch the music, so the next enable replays from the top with the same labels.
 */
using System.Collections.Generic;
using LpClient.Audio;
using LpClient.Localization;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Credits
{
    public class CreditsLayoutDisplayer : MonoBehaviour
    {
        public Transform CreditCatetoryLabelPrefab;
        public Transform CreditMemberLabelPrefab;
        public Transform CreditsContainer;

        public float InitialPosition;
        public float CategoryBreakGap;
        public float MemberBreakGap;
        public float ScrollUpSpeed;

        private List<Transform> labelList;
        private Transform lastWidget;
        private bool reachedlastCreditEntry;

        #region Unity event functions

        private void OnEnable()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlayMusic(MusicName.Theme);
            this.transform.position = new Vector3(0, -1f, 0);
            reachedlastCreditEntry = false;
            // Labels are built once, and later enables reuse them.
            if (labelList != null)
                return;
            // Layout starts InitialPosition below the container origin. It moves down by
            // CategoryBreakGap after a category, by MemberBreakGap after each member and by half a
            // CategoryBreakGap after each group. For example, values of 100, 40 and 20 put a
            // two-member category at -100, its members at -140 and -160, and the next category at
            // -200.
            Vector3 currentPosition = new Vector3(0, -InitialPosition, 0);
            labelList = new List<Transform>();
            foreach (var credit in Common.Constants.Conf.Instance.Credits)
            {
                Transform catList = Instantiate(CreditCatetoryLabelPrefab, Vector3.zero, Quaternion.identity);
                catList.transform.parent = CreditsContainer;
                catList.transform.localPosition = currentPosition;
                catList.transform.localScale = Vector3.one;
                catList.GetComponent<UILabel>().text =
                    LocalizationManager.Instance.GetCreditLocalizationData(credit.CreditType).Name;

                currentPosition.Set(0, currentPosition.y - CategoryBreakGap, 0);
                labelList.Add(catList);


                foreach (var member in credit.Members)
                {
                    Transform memberList = Instantiate(CreditMemberLabelPrefab, Vector3.zero, Quaternion.identity);
                    memberList.transform.parent = CreditsContainer;
                    memberList.transform.localPosition = currentPosition;
                    memberList.transform.localScale = Vector3.one;
                    memberList.GetComponent<UILabel>().text = member;

                    currentPosition.Set(0, currentPosition.y - MemberBreakGap, 0);
                    labelList.Add(memberList);
                }
                currentPosition.Set(0, currentPosition.y - (CategoryBreakGap/2), 0);
            }
            // Needs at least one credit; with an empty list there is no last label, and this line
            // throws.
            lastWidget = labelList[labelList.Count-1];
        }

        private void OnDisable()
        {
            SingletonMonoBehaviourSimple<AudioManager>.Instance.StopMusicDelay(2.0f);
            SingletonMonoBehaviourSimple<AudioManager>.Instance.PlayMusic(MusicName.GeneralBackgroundAmbient, 3f);
        }


        // Update is called once per frame
        private void Update()
        {
            // Moves by ScrollUpSpeed each frame, so the scroll speed depends on the frame rate.
            CreditsContainer.Translate(0, ScrollUpSpeed, 0);

            // Two steps: wait until the last label is visible, then until it is not, so hiding
            // happens at least one frame after the label first appears.
            if (!reachedlastCreditEntry && lastWidget.GetComponent<UILabel>().isVisible)
            {
                reachedlastCreditEntry = true;
            }
            if (reachedlastCreditEntry && !lastWidget.GetComponent<UILabel>().isVisible)
            {
                transform.gameObject.SetActive(false);
                // The reset runs after deactivation, so the next enable starts the scroll from the
                // beginning.
                CreditsContainer.localPosition = Vector3.zero;
            }
        }

        #endregion
    }
}
