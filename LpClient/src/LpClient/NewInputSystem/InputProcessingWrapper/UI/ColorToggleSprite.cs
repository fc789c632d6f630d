/*
 * Switches the UISprite on the same GameObject between the Active and InActive colors. Both calls
 * do nothing if there is no UISprite when Awake caches it.
 */
using UnityEngine;

namespace LpClient.NewInputSystem.InputProcessingWrapper.UI
{
    public class ColorToggleSprite : MonoBehaviour
    {
        public Color Active;
        public Color InActive;

        private UISprite _sprite;

        private void Awake()
        {
            _sprite = GetComponent<UISprite>();
        }

        public void Activate()
        {
            if (_sprite != null)
            {
                _sprite.color = Active;
            }
        }

        public void InActivate()
        {
            if (_sprite != null)
            {
                _sprite.color = InActive;
            }
        }
    }
}
