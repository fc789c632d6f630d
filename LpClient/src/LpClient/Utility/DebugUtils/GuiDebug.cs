/*
 * On-screen debug log drawn with Unity's immediate-mode GUI that also works on mobile. Any code
 * calls the static debug method to add text to a shared buffer. While isDebugOn is set, OnGUI
 * draws that buffer in a scrolling text area with two buttons. "Debug" slides the panel between
 * off-screen and on-screen, and "Clear" empties the buffer. The buffer is static, so every
 * instance shows the same text and it outlives any single component.
 */
using UnityEngine;

namespace LpClient.Utility.DebugUtils
{
    using GUI = UnityEngine.GUI;

    /// <summary>
    /// Tool for display the debuging stuff
    /// on screen.
    /// Also work in mobile
    /// </summary>
    public class GuiDebug : MonoBehaviour
    {
        private float _windowPosition = -450f; // The starting position
        private float _leftSide;
        /// <summary>
        /// 2 means the panel is parked off-screen and 1 means it is shown; the Debug button flips
        /// between them.
        /// </summary>
        private int _positionCheck = 2; // The position status
        private Vector2 _scrollViewVector = Vector2.zero; // The scroll position
        private float _debugWidth = 420f; // The width of the scroll window
        private static string _windowText = string.Empty; // The content of the window
        public bool isDebugOn;
        public GUISkin guiSkin;

        public static void debug(string newString)
        {
            // Prepends, so the newest message is always at the top of the text area.
            _windowText = newString + "\n" + _windowText;
        }

        private void Start()
        {
            // Read once at Start, so the buttons and panel stay 200 px from the right edge of the
            // screen size at that moment.
            _leftSide = Screen.width - 200;
        }

        private void OnGUI()
        {
            if (isDebugOn)
            {
                GUI.skin = this.guiSkin;
                GUI.depth = 0;

                GUI.BeginGroup(new Rect(_windowPosition, 40, _leftSide, 200));
                // The scroll content is a fixed 400 x 2000 area, so text beyond that height can't
                // be scrolled to.
                _scrollViewVector = GUI.BeginScrollView(new Rect(0, 0, _debugWidth, 200), _scrollViewVector, new Rect(0, 0, 400, 2000));
                GUI.TextArea(new Rect(0, 0, _debugWidth - 20, 2000), _windowText);
                GUI.EndScrollView();
                GUI.EndGroup();
                if (GUI.Button(new Rect(_leftSide, 0, 75, 40), "Debug"))
                {
                    // Shown (1) moves the panel off to the left and marks it hidden; hidden moves
                    // it to _leftSide and marks it shown.
                    if (_positionCheck == 1)
                    {
                        _windowPosition = -440.0F;
                        _positionCheck = 2;
                    }
                    else
                    {
                        _windowPosition = _leftSide;
                        _positionCheck = 1;
                    }
                }
                if (GUI.Button(new Rect(_leftSide + 80, 0, 75, 40), "Clear"))
                {
                    _windowText = string.Empty;
                }
            }
        }
    }
}
