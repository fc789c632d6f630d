namespace LpClient.Network.PhotonEngine
{
    /// <summary>
    /// Result codes that request callbacks receive as a short; Success matches the server's
    /// ErrorCode.Ok.
    /// </summary>
    public enum RequestResult : short
    {
        Success = 0
    }
}
