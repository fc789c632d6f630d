/*
 * Shows the attacked galaxy object's name in a label at Start, and leaves the label untouched when
 * the cached attack has none.
 */
using UnityEngine;
using LpClient.GameEvents;

namespace LpClient.Combat.UI
{
	public class EnemyNameSetter : MonoBehaviour
    {
        public UILabel EnemyNameLabel;

        void Start()
        {
            var galaxyObject = ClientCache.AttackCache.GalaxyObject;
            if (galaxyObject != null)
            {
                EnemyNameLabel.text = galaxyObject.Name;
            }
        }
    }
}
