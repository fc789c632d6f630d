/*
 * Private Shared Key login for the test assets container on the test account; requests are signed.
 */
namespace LpClient.AzureStorage.Login
{
    public class TestAzureAssetsPrivateLogin : AzureStorageLogin
    {
        public TestAzureAssetsPrivateLogin()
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

        public override string SharedKeyAuthorizationScheme
        {
            get { return "SharedKey"; }
        }

        public override string KeyString //Key1
        {
            get
            {
                return "YOUR_STORAGE_ACCOUNT_KEY";
            }
        }

        public override string KeySecondString //Key2
        {
            get
            {
                // AzureStorageLogin.Key decodes this value from base64 to sign requests, so it
                // must be valid base64.
                return
                    "YOUR_STORAGE_ACCOUNT_KEY";
            }
        }
    }
}
