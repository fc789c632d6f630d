/*
 * Builds the social network data once, with fixed page links and the localized "find more" text.
 * It hands that data to the displayer whenever DisplayData is called.
 */
using LpClient.Localization;

namespace LpClient.SocialNetworks
{
    public class SocialNetworkController
    {
        private SocialNetworkDisplayer _displayer;
        private SocialNetworkData _data;
        public SocialNetworkController(SocialNetworkDisplayer displayer)
        {
            _displayer = displayer;
            _data = new SocialNetworkData()
            {
                FacebookLink = "https://www.facebook.com/examplegame/",
                TwitterLink = "https://twitter.com/examplegame",
                RedditLink = "https://www.reddit.com/r/examplegame/",
                FindMoreText = LocalizationManager.Instance.UITexts.FindMoreSocialNetworks
            };
        }


        public void DisplayData()
        {
            // The same data object is passed on every call, so repeated calls show identical
            // content.
            _displayer.Display(_data);
        }
    }
}
