/*
 * Same public assets login, but outside the test environment requests go to a fixed CDN host.
 */
using LpClient.ClientLogic;

namespace LpClient.AzureStorage.Login
{
    public class AzureCdnPublicLogin : AzureAssetsPublicLogin
    {
        public AzureCdnPublicLogin()
            : base()
        {
        }

        public override string BlobEndPoint
        {
            get
            {
                // The fixed host must end with a slash, since resource paths are appended
                // directly.
                return EnvironmentLogic.IsTestEnviroment ?
                    base.BlobEndPoint :
                    "http://cdn.example/";
            }
        }
    }
}
