/*
 * Gives callers two setters for a shield sphere's child transforms: a uniform scale on Scaler and
 * a local position on Offset; BaseOffset is not touched here.
 */
using LpClient.Combat.Health;
using LpClient.Combat.SocialAttack;
using UnityEngine;


namespace LpClient.Combat.Shield
{
    public class ShieldSphere : MonoBehaviour
    {
        public Transform Offset;
        public Transform BaseOffset;
        public Transform Scaler;

        public void SetScale(float scale)
        {
            Scaler.localScale = Vector3.one * scale;
        }

        public void SetOffset(Vector3 offset)
        {
            Offset.localPosition = offset;
        }
    }
}
