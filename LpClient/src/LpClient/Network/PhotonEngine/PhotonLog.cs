/*
 * Logging entry points that accept any number of values and discard them.
 */
namespace LpClient.Network.PhotonEngine
{
    public class PhotonLog
    {
        public static void Info(params object[] objects)
        {
        }

        public static void Error(params object[] objects)
        {
        }
    }
}
