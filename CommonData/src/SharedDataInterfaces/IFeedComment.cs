/*
 * Contract for a comment on a feed post: post, comment and player ids, the post time and the
 * message text.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IFeedComment
    {
        Guid FeedPostId { get; set; }
        Guid CommentId { get; set; }
        Guid PlayerId { get; set; }
        DateTime PostTime { get; set; }
        string Message { get; set; }
    }
}
