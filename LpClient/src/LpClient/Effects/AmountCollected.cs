/*
 * Shows a collected amount as floating text that restarts at the origin and glides toward a target
 * local position, hidden once it is within DeadZone of that target.
 */
using UnityEngine;

namespace LpClient.Effects
{
    public class AmountCollected : MonoBehaviour
    {
        public TextMesh TextMesh;
        public MeshRenderer Renderer;
        public float DeadZone = 0.1f;
        public Vector3 TargetLocalPosition = new Vector3(0, 1, 0);
        public float Speed = 1;

        void Update()
        {
            Renderer.enabled = (TextMesh.transform.localPosition - TargetLocalPosition).magnitude > DeadZone;
            // Covers a fraction Speed*deltaTime of the remaining distance each frame, so the
            // motion slows as it nears the target.
            Renderer.transform.localPosition = Vector3.Lerp(Renderer.transform.localPosition, TargetLocalPosition, Speed * Time.deltaTime);
        }

        public void Display(float amount)
        {
            // The amount is truncated toward zero, so 12.9 shows as "12".
            Display(((int)amount).ToString("0"));
        }

        public void Display(string text)
        {
            TextMesh.text = text;
            Renderer.transform.localPosition = Vector3.zero;
        }
    }
}
