/*
 * Guides the camera to a target for a help message. SetParams records the target's world position
 * and help type, and StartDetecting arms the detector or destroys it when no target was given.
 * Each frame the target's screen offset from centre is measured; once it is near enough, the
 * camera flies to it, the help message appears and the detector destroys itself. ActiveDetectors
 * holds every live detector, adding in Awake and removing in OnDestroy.
 */
using System.Collections.Generic;
using Common.Constants;
using Common.Enum;
using LpClient.Audio;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace LpClient
{
    public class ObjectDetector : MonoBehaviour
    {
        private bool _missionAccomplished;
        private SiniHelp _siniHelpType;
        public SiniHelp SiniHelpType { get { return _siniHelpType; } }
        private Vector2? _targetCoordinate;
        private bool _isInitialized;
        
        public static List<ObjectDetector> ActiveDetectors = new List<ObjectDetector>();
        
        /// <summary>
        /// The screen size is read once at static initialization, so later resolution changes are
        /// not reflected here.
        /// </summary>
        private static readonly Vector2 ScreenCameraCenter = new Vector2(Screen.width / 2f,Screen.height / 2f);
        
        /// <summary>
        /// The static factor is set before any instance fields, so on 1920x1080 these come to 720
        /// (min) and 1280 (max).
        /// </summary>
        private readonly float _minDistanceToShowNavigator = Screen.height / _nearFarFactor;
        private readonly float _maxDistanceToFullyShowNavigator = Screen.width / _nearFarFactor;
        private static readonly float _nearFarFactor = 1.5f;

        private void Awake()
        {
            ActiveDetectors.Add(this);
        }

        private void OnDestroy()
        {
            ActiveDetectors.Remove(this);
        }

        private void Update()
        {
            if (!_isInitialized || _missionAccomplished)
                return;

            var direction = GetDirection();

            var distanceFromCenter = direction.magnitude;
            var distanceToTarget = distanceFromCenter - _minDistanceToShowNavigator;
            
            // The distance is normalized into 0..1 between min and max. On 1920x1080, 750 pixels
            // from centre gives (750-720)/560 ≈ 0.054, which is below 0.1 and triggers.
            distanceToTarget = Mathf.Clamp(distanceToTarget / (_maxDistanceToFullyShowNavigator - _minDistanceToShowNavigator), 0, 1);
            

            if (distanceToTarget < 0.1f)
            {
                // Set before the camera move so later frames do not start it again while the
                // flight runs.
                _missionAccomplished = true;
                if (_targetCoordinate != null)
                    SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(_targetCoordinate.Value, Conf.Instance.ZoomConstant.ObjectFocuserSpeed, Conf.Instance.ZoomConstant.ObjectFocuserTargetZoom,
                        true, () =>
                        {
                            Sini.Instance.ShowFirstTimeMessage(_siniHelpType, SoundName.CharacterVoice_Random, false);
                            DestroyDetector();
                        });
            }
        }

        private Vector2 GetDirection()
        {
            if (_targetCoordinate != null)
            {
                var targetPosition = Camera.main.WorldToScreenPoint(_targetCoordinate.Value);
                // The z depth from WorldToScreenPoint is dropped, leaving only the pixel offset
                // from the screen centre.
                return (Vector2)targetPosition - ScreenCameraCenter;
            }

            return Vector2.zero;
        }
        
        private void DestroyDetector()
        {
            Destroy(gameObject);
        }

        public void SetParams(GameObject target, SiniHelp type)
        {
            if (target != null)
            {
                // The position is copied once, so later movement of the target is not followed. A
                // null target leaves nothing set, and StartDetecting then destroys the detector.
                _targetCoordinate = target.transform.position;
                _siniHelpType = type;
            }
        }

        public void StartDetecting()
        {
            if (_targetCoordinate != null)
            {
                _isInitialized = true;
            }
            else
            {
                DestroyDetector();
            }
        }
    }
}
