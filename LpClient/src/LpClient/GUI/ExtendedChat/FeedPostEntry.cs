/*
 * Shows one feed post in a collection list and lets the player like or unlike it. DisplayData
 * stores the post, fills the labels and shows either the vote or the unvote container. ToggleVote
 * must run after DisplayData, since it uses the stored post. It sends the current liked state and,
 * on success, flips the flag, swaps the containers and moves the score by one.
 */
using CommonData.EntityCommons;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.ExtendedChat
{
    public class FeedPostEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel UserNameLabel;
        public UILabel PostContentLabel;
        public UILabel PostScoreLabel;
        public UI2DSprite ThumbnailSprite;
        public Transform VoteContainer;
        public Transform UnVoteContainer;
        public Transform LoadingContainer;
        private FeedPostData _data;

        public void DisplayData(object o)
        {
            if (o is FeedPostData)
            {
                var data = o as FeedPostData;
                // Without an own player the entry is left as it was, so _data keeps its earlier
                // post or stays null.
                if (GameEvents.ClientCache.OwnPlayer == null)
                {
                    return;
                }
                _data = data;
                UserNameLabel.text = data.FeedPostCommon.PlayerName;
                PostContentLabel.text = data.FeedPostCommon.Text;
                PostScoreLabel.text = data.FeedPostCommon.LikeCount.ToString();
                VoteContainer.SetState(!data.IsLiked);
                UnVoteContainer.SetState(data.IsLiked);
            }
        }

        public void ToggleVote()
        {
            LoadingContainer.SetState(true);
            ExtendedChatDisplay.Instance.ToggleLikeFeedPost(_data.FeedPostCommon, _data.IsLiked, result =>
            {
                if (result)
                {
                    _data.IsLiked = !_data.IsLiked;
                    VoteContainer.SetState(!_data.IsLiked);
                    UnVoteContainer.SetState(_data.IsLiked);
                    // Liking adds one and unliking takes one away: a count of 4 becomes 5 after a
                    // like and returns to 4 after an unlike.
                    _data.FeedPostCommon.LikeCount += _data.IsLiked ? 1 : -1;
                    PostScoreLabel.text = _data.FeedPostCommon.LikeCount.ToString();
                    
                }
                // Runs whatever the result, so a failed request still ends the loading state.
                LoadingContainer.SetState(false);
            });
        }
    }
}
