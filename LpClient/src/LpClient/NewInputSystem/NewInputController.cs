/*
 * Tracks the first touch through begin, move and end phases. When a touch begins, it asks each
 * input wrapper in array order to claim it and stops at the first that does, so earlier wrappers
 * take priority. When the phase reaches End, LateUpdate clears every wrapper's IsProcessing flag.
 * Static helpers convert between screen and world positions through Camera.main, and one of them
 * reads the worldCoordLayer of the instance set in Awake.
 */
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.NewInputSystem
{
    public class NewInputController : MonoBehaviour
    {
        /// <summary>
        /// Set by the latest Awake; ConvertWorldPosition reads it, so it must be set before that
        /// call.
        /// </summary>
        public static NewInputController instance;
        public BaseInputProcessingWrapper[] wrappers;
        public UnityLayer worldCoordLayer;

        private InputPhase _inputPhase = InputPhase.Uninitialized;

        private enum InputPhase
        {
            Begin,
            Moving,
            End,
            Uninitialized
        };

        private void Awake()
        {
            _inputPhase = InputPhase.Uninitialized;
            instance = this;
        }

        // Update is called once per frame
        void Update()
        {
            // Only touches are read. With no touch the phase keeps its last value, so after a
            // release LateUpdate keeps clearing the wrappers each frame until the next touch
            // begins.
            if (Input.touchCount > 0)
            {
                // Stationary counts as Moving; both Ended and Canceled are passed as a release and
                // move the phase to End.
                resolveInputPhase(Input.GetTouch(0).phase == TouchPhase.Began,
                    (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary),
                    Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled);
                processInputPhase();
            }
        }

        bool isOverUI()
        {
            return UICamera.hoveredObject != null;
        }

        void resolveInputPhase(bool inputStart, bool inputStay, bool inputRelease)
        {
            // Update passes at most one true flag, so Began gives Begin, Moved or Stationary give
            // Moving, and Ended or Canceled give End.
            if (inputStart && !inputRelease && _inputPhase != InputPhase.Begin)
            {
                _inputPhase = InputPhase.Begin;
            }

            if (inputStay && !inputStart && !inputRelease && _inputPhase != InputPhase.Moving)
            {
                _inputPhase = InputPhase.Moving;
            }

            if (inputRelease)
            {
                _inputPhase = InputPhase.End;
            }

            // Goes back to Uninitialized only from End and only when no flag is set, which the
            // shown Update does not pass while a touch is present.
            if (!inputStart && !inputStay && !inputRelease && _inputPhase == InputPhase.End)
            {
                _inputPhase = InputPhase.Uninitialized;
            }
        }

        void processInputPhase()
        {
            if (_inputPhase == InputPhase.Begin) //start of touch
            {
                for(int i = 0; i < wrappers.Length; i++)
                {
                    if (wrappers[i].CheckEligibleInput(getInputPosition()))
                    {
                        break;
                    }
                }
            }
        }

        private void LateUpdate()
        {
            if (_inputPhase == InputPhase.End)
            {
                for (int i = 0; i < wrappers.Length; i++)
                {
                    wrappers[i].IsProcessing = false;
                }
            }
        }

        Vector3 getInputPosition()
        {
            return Input.GetTouch(0).position;
        }

        public static Vector3 ConvertWorldPosition(Vector3 position)
        {
            // ScreenToWorldPoint uses the input's z as the distance from the camera, and its
            // result is returned only when the ray misses. For example, a worldCoordLayer of 8
            // gives the mask 1 << 8 = 256.
            var pos = Camera.main.ScreenToWorldPoint(position);
            var ray = Camera.main.ScreenPointToRay(position);
            RaycastHit hit;
            if (Physics.Raycast(
                ray, 
                out hit, 
                10000f, 
                (1 << instance.worldCoordLayer.layer)))
            {
                return hit.point;
            }
            return pos;
        }

        public static Vector2 GetCameraDirectionInWorldSpace()
        {
            var cameraPos = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // Normalisation happens on the three-component point before z is dropped, so the
            // result has length 1 only when that z is 0.
            return ConvertWorldPosition(cameraPos).normalized;
        }

        public static Vector3 ConvertCameraPosition(Vector3 position)
        {
            // z would otherwise hold the depth from the camera; zeroing it leaves pixel
            // coordinates only.
            var pos = Camera.main.WorldToScreenPoint(position);
            pos.z = 0;
            return pos;
        }
    }
}
