/*
 * Switches a sprite's transparency to mark whose alliance an object belongs to. Enemy objects are
 * drawn fully opaque and own-alliance objects at half opacity, and the colour channels stay
 * untouched.
 */
using Combat;
using UnityEngine;

namespace LpClient.AllianceStation
{
    public class AllianceColorController : MonoBehaviour
    {
        private SpriteRenderer _renderer;

        private void Awake()
        {
            _renderer = GetComponent<SpriteRenderer>();
        }

        public void SetEnemyAllianceColor()
        {
            CombatLog.Debug("Setting enemy outpost color");
            // Color is a struct, so it is copied, edited and assigned back; changing the copy
            // alone would not affect the renderer.
            Color color = _renderer.color;

            color.a = 1;
            _renderer.color = color;
        }

        public void SetOwnAllianceColor()
        {
            CombatLog.Debug("Setting own alliance color");
            Color color = _renderer.color;

            color.a = .5f;
            _renderer.color = color;
        }

        public void SetOwnDefenceColor()
        {

        }
    }
}
