/*
 * Starts a two-second alpha tween each time its object is enabled; Display enables the object to
 * start it.
 */
using UnityEngine;

namespace LpClient.BuildingSystem.UI
{
    public class AutoFadeText : MonoBehaviour
    {
        private void OnEnable()
        {
            UITweener.Begin<TweenAlpha>(this.gameObject, 2f);
        }

        public void Display()
        {
            this.gameObject.SetActive(true);
        }
    }
}
