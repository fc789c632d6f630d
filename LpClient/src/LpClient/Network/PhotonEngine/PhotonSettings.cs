/*
 * Global Photon settings; ConnectionRetryInterval is the reconnect delay in seconds, 5 by default.
 */
namespace LpClient.Network.PhotonEngine
{
	public static class PhotonSettings
	{
		public static bool Verbose;
        public static int ConnectionRetryInterval = 5;
	}
}
