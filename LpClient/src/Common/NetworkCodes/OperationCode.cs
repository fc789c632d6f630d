namespace Common.NetworkCodes
{
    /// <summary>
    /// Values 1 and 4 are unused; keep them free when adding operations.
    /// </summary>
    public enum OperationCode
    {
        Login = 0, // Server internal
        Game = 2, // Logic, all game realted requests
        Proxy = 3, // Proxy responses
        ServerToServer = 5 // Server publish
    }
}
