/*
 * Public login for the test assets container; requests are sent unsigned and uploads throw.
 */
namespace LpClient.AzureStorage.Login
{
    public class TestAzureAssetsPublicLogin : AzureStorageLogin
    {
        public TestAzureAssetsPublicLogin()
            : base()
        {
        }

        public override string Account
        {
            get { return "storagetest01"; }
        }
        public override string Container
        {
            get { return "test-assets-android"; }
        }

        public override bool IsContainerPublic
        {
            get { return true; }
        }
    }
}
