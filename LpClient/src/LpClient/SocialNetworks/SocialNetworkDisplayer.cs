/*
 * Shows the "find more" label and opens the stored social page links in the system browser.
 * Display must run before any View method, because those methods read the data it stores.
 */
using UnityEngine;

namespace LpClient.SocialNetworks
{
    public class SocialNetworkDisplayer : MonoBehaviour
    {
        public UILabel FindMoreText;
        private SocialNetworkData _data;

        public void Display(SocialNetworkData data)
        {
            _data = data;
            FindMoreText.text = _data.FindMoreText;
        }

        public void ViewFacebook()
        {
            Application.OpenURL(_data.FacebookLink);
        }

        public void ViewTwitter()
        {
            Application.OpenURL(_data.TwitterLink);
        }

        public void ViewReddit()
        {
            Application.OpenURL(_data.RedditLink);
        }
    }
}
