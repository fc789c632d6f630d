/*
 * Draws a row of boon segments inside the attached widget. DisplayBoonBar starts a coroutine that
 * waits two frames, clears all children, lays out count segments each 1/total of the widget width,
 * and places total+1 dividers at the segment boundaries. Instance is set on enable, so the most
 * recently enabled bar is the static one.
 */
using System.Collections;
using UnityEngine;

namespace LpClient.GUI
{
    public class BoonBarManager : MonoBehaviour
    {
        public static BoonBarManager Instance;

        public GameObject boonUnitPrefab;
        public GameObject boonDivider;

        private UIWidget _containerWidget;

        void Awake()
        {
            _containerWidget = GetComponent<UIWidget>();
        }

        void OnEnable()
        {
            Instance = this;
        }

        public void DisplayBoonBar(int count, int total)
        {
            // Width and height are read only after the two-frame wait.
            StartCoroutine(DisplayBoonBarDelay(count, total, 2));
        }

        private IEnumerator DisplayBoonBarDelay(int count, int total, int delay)
        {
            for (int i = 0; i < delay; i++)
            {
                yield return null;
            }

            int width = _containerWidget.width;
            int height = _containerWidget.height;

            DisplayBoonBar(count, total, boonUnitPrefab, width, height, 0, -1, 0);
            // total+1 dividers cover both ends. For example, total 4 gives 5 dividers at 0, 1/4,
            // 2/4, 3/4 and the full width.
            DisplayDivider(total + 1, total, boonDivider, width, height, -1);
        }

        private void DisplayBoonBar(int count, int total, GameObject prefab, float width, float height, float offsetX,
            float offsetY, float widthExtent)
        {
            // This clears both old segments and old dividers, since both are children here.
            // Unity's Destroy takes effect at frame end.
            foreach (Transform child in transform)
            {
                Destroy(child.gameObject);
            }

            Vector3 start = Vector3.zero;
            // Starts at the widget's bottom-left corner; an offsetY of -1 raises the start by one
            // unit.
            start.x -= (width / 2) + offsetX;
            start.y -= (height / 2) + offsetY;

            // For example, width 200 and total 4 give segments 50 wide starting at x -100, -50, 0
            // and 50. Sprite widths are truncated to int.
            float entrySize = (width + widthExtent) / total;

            for (int i = 0; i < count; i++)
            {
                Vector3 current = start + new Vector3(entrySize * i, 0);
                GameObject boon = NGUITools.AddChild(gameObject, prefab);
                boon.transform.localPosition = current;
                boon.GetComponent<UISprite>().width = (int) entrySize;
            }
        }

        private void DisplayDivider(int count, int total, GameObject prefab, float width, float height, float offsetY)
        {
            Vector3 start = Vector3.zero;
            // Shifting left by half the divider sprite width centres each divider on a boundary.
            float size = prefab.GetComponent<UISprite>().width / 2f;
            float extentWidth = 0;
            start.x -= (width / 2) + size;
            start.y -= (height / 2) + offsetY;

            float entrySize = (width + extentWidth) / total;
            for (int i = 0; i < count; i++)
            {
                Vector3 current = start + new Vector3(entrySize * i, 0);
                GameObject divider = NGUITools.AddChild(gameObject, prefab);
                divider.transform.localPosition = current;
            }
        }
    }
}
