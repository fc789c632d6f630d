/*
 * Editor loader that reuses the base loading pipeline unchanged.
 */
namespace LpClient.AssetStreaming.AssetLoader
{
    public class EditorAssetLoader : AbstractAssetLoader
    {
        public EditorAssetLoader(AssetStreamer assetStreamer) : base(assetStreamer)
        {
        }
    }
}
