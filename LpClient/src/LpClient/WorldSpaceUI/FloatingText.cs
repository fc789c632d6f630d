/*
 * DisplayTextAt moves the object, sets the text, puts the text back at its origin and activates
 * it. Update then raises the text by Speed units per second and deactivates the object once it has
 * risen more than FloatDistance. With the defaults, that takes about 5 seconds.
 */
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.Utility;
using UnityEngine.UI;

namespace LpClient.WorldSpaceUI
{
    public class FloatingText : MonoBehaviour
    {
        public Text Text;
        public float FloatDistance = 5f;
        public float Speed = 1f;

        /// <summary>
        /// Stays zero, so every display restarts the text at the local origin.
        /// </summary>
        private Vector3 _originLocalPosition = Vector3.zero;

        private void Update()
        {
            var pos = Text.transform.localPosition;
            pos.y += Time.deltaTime * Speed;
            Text.transform.localPosition = pos;
            if (pos.y - _originLocalPosition.y > FloatDistance)
            {
                transform.SetState(false);
            }
        }

        public void DisplayTextAt(Vector3 pos, string text)
        {
            transform.position = pos;
            Text.text = text;
            Text.transform.localPosition = _originLocalPosition;
            transform.SetState(true);
        }
    }
}
