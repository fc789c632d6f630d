/*
 * On each press of K, saves a screen capture and then renders the listed cameras into two JPEG
 * files, one at the main camera's pixel size and one at a fifth of it. The cameras share one
 * render texture, which is read back into a texture, encoded and written under the given file
 * name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LpClient.GameSystems
{
    public class ScreenShotTaker : MonoBehaviour
    {
        public Camera[] cameras;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
            {
                Application.CaptureScreenshot("applicationShot.jpg");
                var resWidth = Camera.main.pixelWidth;
                var resHeight = Camera.main.pixelHeight;

                TakePicure(resWidth, resHeight, "testShot.jpg", cameras);

                // This uses integer division, so for example 1920x1080 gives a 384x216 thumbnail.
                TakePicure(resWidth / 5, resHeight / 5, "testThumbnail.jpg", cameras);
            }
        }

        private void TakePicure(int resWidth, int resHeight, string name)
        {
            var rt = new RenderTexture(resWidth, resHeight, 24);
            Camera.main.targetTexture = rt;

            var screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            Camera.main.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            var bytes = screenShot.EncodeToJPG();
            var filename = name;
            File.WriteAllBytes(filename, bytes);
        }

        private void TakePicure(int resWidth, int resHeight, string name, IEnumerable<Camera> cameras)
        {
            var screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            var rt = new RenderTexture(resWidth, resHeight, 24);
            // All cameras draw into the same target, in the order given.
            foreach (var camera in cameras)
            {
                camera.targetTexture = rt;
                camera.Render();
            }
            // ReadPixels copies from the active render texture, so it must be set after rendering
            // and before the read.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            foreach (var camera in cameras)
            {
                // The targets and the active texture are reset, so the cameras draw to the screen
                // again before the render texture is destroyed.
                camera.targetTexture = null;
            }
            RenderTexture.active = null;
            Destroy(rt);
            var bytes = screenShot.EncodeToJPG();
            var filename = name;
            // A bare file name is resolved against the working directory.
            File.WriteAllBytes(filename, bytes);
        }
    }
}
