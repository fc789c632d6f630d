/*
 * Flashes the attached SpriteRenderer red for FlashTime seconds, then restores the color recorded
 * when the flash began.
 */
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class SpriteRendererDebug : MonoBehaviour
    {
        public float FlashTime = 1f;

        private Color _originalColor;

        public void FlashSprite()
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();

            _originalColor = spriteRenderer.color;
            spriteRenderer.color = Color.red;

            // Invoke finds the method by name, so renaming TurnOriginalColor stops the restore
            // without a compile error.
            Invoke("TurnOriginalColor", FlashTime);
        }

        private void TurnOriginalColor()
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = _originalColor;
        }
    }
}
