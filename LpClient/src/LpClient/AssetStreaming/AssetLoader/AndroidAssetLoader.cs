/*
 * Android loader that reuses the base loading pipeline unchanged.
 */
namespace LpClient.AssetStreaming.AssetLoader
{
    public class AndroidAssetLoader : AbstractAssetLoader
    {
        public AndroidAssetLoader(AssetStreamer assetStreamer) : base(assetStreamer)
        {
        }
    }
}
