using UnityEngine;


namespace LpClient.UIRevamped
{
    /// <summary>
    /// Can be used by button UIs to open web links
    /// </summary>
    public class LinkButton : MonoBehaviour
    {
        public string Link;

        /// <summary>
        /// Opens whatever Link holds with the platform handler.
        /// </summary>
        public void DisplayLink()
        {
            Application.OpenURL(Link);
        }
    }
}
