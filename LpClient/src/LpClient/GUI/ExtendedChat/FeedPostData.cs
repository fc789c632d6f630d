/*
 * Holds one feed post for the chat feed: the shared post record plus a local liked flag.
 * FeedPostEntry reads that flag to pick the vote or unvote view and flips it after a like request
 * succeeds.
 */
using CommonData.EntityCommons;
using LpClient.Utility;

namespace LpClient.GUI.ExtendedChat
{
    public class FeedPostData
    {
        private CommonData.EntityCommons.FeedPostCommon _feedPostCommon;
        private bool _isLiked;

        public FeedPostData()
        {
        }

        public FeedPostData(CommonData.EntityCommons.FeedPostCommon common)
        {
            FeedPostCommon = common;
        }

        public CommonData.EntityCommons.FeedPostCommon FeedPostCommon
        {
            get { return _feedPostCommon; }
            set { _feedPostCommon = value; }
        }

        public bool IsLiked
        {
            get { return _isLiked; }
            set { _isLiked = value; }
        }
    }
}
