/*
 * iOS loader that reuses the base loading pipeline unchanged.
 */
namespace LpClient.AssetStreaming.AssetLoader
{
	public class IosAssetLoader : AbstractAssetLoader
	{
		public IosAssetLoader(AssetStreamer assetStreamer) : base(assetStreamer)
		{
		}
    }
}
