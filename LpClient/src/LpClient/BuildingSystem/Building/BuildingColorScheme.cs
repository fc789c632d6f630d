/*
 * Uploads the color sets from a ColorSchemeSetting as the global shader vector array _ColorArray,
 * in play mode and in the editor. The list is static, so only the first instance to wake uploads
 * it. Later instances, even with a different Setting, skip the upload.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.BuildingSystem.Building
{
    [ExecuteInEditMode]
    public class BuildingColorScheme : MonoBehaviour
    {
        private static MaterialPropertyBlock _block = null;


        /// <summary>
        /// Shared by all instances; a non-null value means the global array has already been set.
        /// </summary>
        private static List<Vector4> _colorSets;
        public  Renderer Renderer;
        public  Color    RedChannelTint;
        public  Color    GreenChannelTint;
        public  Color    BlueChannelTint;
        public  Color    AlphaChannelTint;

        public ColorSchemeSetting Setting;


        private void Awake()
        {
            if (_colorSets == null)
            {
                _colorSets = new List<Vector4>();
                foreach (var color in Setting.ColorSets)
                {
                    _colorSets.Add(color);
                }
                Shader.SetGlobalVectorArray("_ColorArray", _colorSets);
            }
        }
    }
}
