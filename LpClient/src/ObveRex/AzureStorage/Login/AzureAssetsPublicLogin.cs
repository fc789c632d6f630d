/*
 * Public login for the assets container; with IsContainerPublic true, reads are sent unsigned and
 * the upload methods throw.
 */
using LpClient.ClientLogic;

namespace LpClient.AzureStorage.Login
{
    public class AzureAssetsPublicLogin : AzureStorageLogin
    {
        public AzureAssetsPublicLogin()
            : base()
        {
        }

        public override string Account
        {
            // The account depends on EnvironmentLogic.IsTestEnviroment, and BlobEndPoint follows
            // it.
            get { return EnvironmentLogic.IsTestEnviroment ? "storagetest01" : "storagecontent01"; }
        }
        public override string Container
        {
            get { return "assets-android"; }
        }

        public override bool IsContainerPublic
        {
            get { return true; }
        }
    }
}
