/*
 * Draws a white circle at the GUI origin on every GUI pass.
 */
using UnityEngine;

namespace LpClient.Combat
{
    public class DrawLineTest : MonoBehaviour
    {
        void OnGUI()
        {
            Drawing.DrawCircle(Vector2.zero, 100, Color.white, 100, 5);
        }
    }
}
