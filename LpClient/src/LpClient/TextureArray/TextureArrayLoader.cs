/*
 * Loads a texture array from a local asset bundle when the object wakes and binds it to the
 * "_MainArr" property of every listed building material. If the bundle is missing, this is only
 * logged.
 */
using LpClient.AssetStreaming;
using LpClient.Logging;
using UnityEngine;

namespace LpClient.TextureArray
{
    public class TextureArrayLoader : MonoBehaviour
    {
        public Material[] BuildingMaterials;

        void Awake()
        {
            AssetBundle assetBundle = AssetBundle.LoadFromFile(AssetQualityLogic.PathToTextureArrayPackage);
            if (assetBundle != null)
            {
                var materials2D = assetBundle.LoadAsset<Texture2DArray>(AssetQualityLogic.TextureArrayAssetName);
                // Unload(false) frees the bundle but keeps the loaded texture array, which the
                // materials still need.
                assetBundle.Unload(false);

                AssignTextureArray(materials2D);
            }
            else
            {
                LpLogger.Log("Could not load asset bundle " + AssetQualityLogic.PathToTextureArrayPackage);
            }
        }

        void AssignTextureArray(Texture2DArray texture2DArray)
        {
            foreach (var material in BuildingMaterials)
            {
                material.SetTexture("_MainArr", texture2DArray);
            }
        }
    }
}
