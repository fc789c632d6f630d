using System;

namespace CommonData.SharedDataInterfaces
{
    /// <summary>
    /// Contract for a feed post: id and timestamp, author id and name, text, cluster and alliance,
    /// a screenshot URL, thumbnail bytes, a replay id and a like count.
    /// </summary>
    public interface IFeedPost
    {
        Guid FeedPostId { get; set; }
        DateTime PostTimestamp { get; set; }
        Guid PlayerId { get; set; }
        string PlayerName { get; set; }
        string Text { get; set; }
        Guid ClusterId { get; set; }
        Guid AllianceId { get; set; }
        string ScreenshotUrl { get; set; }
        byte[] Thumbnail { get; set; }
        Guid ReplayId { get; set; }
        int LikeCount { get; set; }
    }
}
