public class ClientVersion
{
    /// <summary>
    /// Both versions are strings; REPLAY_VERSION changes on its own whenever saved replays stop
    /// loading.
    /// </summary>
    public static string CLIENT_VERSION = "1.1.4";
    // Bump this up if there is a change to back-compatability with the saved replays.
    public static string REPLAY_VERSION = "23";
}
