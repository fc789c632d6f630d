/*
 * Adds nothing to TestAzureAssetsPublicLogin, so it uses the same endpoint.
 */
namespace LpClient.AzureStorage.Login
{
    public class TestAzureCdnPublicLogin : TestAzureAssetsPublicLogin
    {
        public TestAzureCdnPublicLogin() : base()
        {
        }
    }
}
