/*
 * Plain holder for the social page links and label text that the controller passes to the
 * displayer.
 */
namespace LpClient.SocialNetworks
{
    public class SocialNetworkData
    {
        public SocialNetworkData()
        {

        }
        public string FacebookLink { get; set; }
        public string TwitterLink { get; set; }
        public string RedditLink { get; set; }
        public string FindMoreText { get; set; }
    }
}
