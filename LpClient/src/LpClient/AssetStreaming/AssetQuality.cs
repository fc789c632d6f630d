namespace LpClient.AssetStreaming
{
    /// <summary>
    /// quality of images used for asset streaming libraries
    /// </summary>
    public enum AssetQuality
    {
        Low,
        Medium,
        High,
        FallBack
    }
}
