/*
 * On enable, works out the screen's physical height in inches, picks a UI reference height from
 * that, and applies it to every registered UIRoot and to the UIRoot on this object.
 */
using UnityEngine;

namespace LpClient.GUI
{
    [RequireComponent(typeof (UIRoot))]
    public class ScreenResizer : MonoBehaviour
    {
        public static int[] SCREEN_HEIGHTS = new[] {1350, 1500, 1680};
        public static float[] SCREEN_PHYSICAL_HEIGHTS = new[] {3f, 4f};

        void OnEnable()
        {
            Resize();
        }

        void Resize()
        {
            // Screen.dpi is 0 when the platform cannot report it, and then no height is changed.
            if (Screen.dpi > 0)
            {
                var physicalHeight = Screen.height/Screen.dpi;

                var manualHeight = getHeightByPhysical(physicalHeight);

                if (UIRoot.list.Count > 0)
                {
                    foreach (var root in UIRoot.list)
                    {
                        root.manualHeight = manualHeight;
                    }
                }

                var ownRoot = GetComponent<UIRoot>();
                if (ownRoot != null)
                {
                    ownRoot.manualHeight = manualHeight;
                }
            }
        }

        /// <summary>
        /// Each physical threshold passed moves one step up the height table: 3 inches or less
        /// gives 1350, 3.5 gives 1500, and above 4 gives 1680.
        /// </summary>
        int getHeightByPhysical(float physicalHeight)
        {
            var manualHeight = SCREEN_HEIGHTS[0];
            for (var i = 0; i < SCREEN_PHYSICAL_HEIGHTS.Length; i++)
            {
                if (physicalHeight > SCREEN_PHYSICAL_HEIGHTS[i])
                {
                    manualHeight = SCREEN_HEIGHTS[Mathf.Min(i + 1, SCREEN_HEIGHTS.Length - 1)];
                }
            }

            return manualHeight;
        }
    }
}
