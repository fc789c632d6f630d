/*
 * Shows the build confirmation children only while the alliance build mode manager has an object
 * being placed, and makes the follower track that object. Update compares the current placing
 * transform with the last one seen, so changes happen only when the placement changes.
 */
using LpClient.GalaxyMap.Manager;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    /// <summary>
    /// Controls when build confirmation should be shown, put on build following.
    /// </summary>
    public class MapBuildConfirmer : MonoBehaviour
    {
        private UIBuildingFollowing _uiBuildingFollowing;
        private Transform _target
        {
            get { return MapAllianceBuildModeManager.Instance.CurrentPlacing; }
        }

        private Transform _lastSelected;

        private void Awake()
        {
            _uiBuildingFollowing = GetComponent<UIBuildingFollowing>();
            // Children start hidden, and because _lastSelected starts null they stay hidden until
            // something is placed.
            Utility.GameObjectUtils.SetStateAllChild(gameObject, false);
        }

        private void Update()
        {
            if (_target == _lastSelected)
            {
                return;
            }
            _uiBuildingFollowing.SetTarget(_target);
            GameObjectUtils.SetStateAllChild(gameObject, _target != null);
            _lastSelected = _target;
        }
    }
}
