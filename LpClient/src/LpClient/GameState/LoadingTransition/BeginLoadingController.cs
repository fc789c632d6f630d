/*
 * Removes the loading screen shown at startup. Among the objects tagged LoadingContainer, the one
 * named BeginLoadingContainer is destroyed two frames later, by a coroutine run on one of its own
 * behaviours, and the other tagged containers are only deactivated. IsDisabled turns true only
 * after that destroy.
 */
using System.Collections;
using LpClient.Utility.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using LpClient.Utility;

namespace LpClient.GameState.LoadingTransition
{
    public class BeginLoadingController 
    {
        private static string LoadingObjectTag = "LoadingContainer";
        private static string BeginLoadingObjectName = "BeginLoadingContainer";

        private bool _isDisabled = false;
        public bool IsDisabled { get { return _isDisabled; } }
        
        public void Disable()
        {
            // Because the flag is set only after the delayed destroy, calls made before it
            // completes each schedule another destroy coroutine.
            if (!_isDisabled)
            {
                DestroyBeginLoading();
            }
        }

        private void DestroyBeginLoading()
        {
            var loadingContainers = GameObject.FindGameObjectsWithTag(LoadingObjectTag);

            if (loadingContainers != null)
            {
                    foreach (var loadingContainer in loadingContainers)
                    {
                        if (loadingContainer.name.CompareTo(BeginLoadingObjectName) == 0)
                        {
                            // The coroutine needs a MonoBehaviour on the container or one of its
                            // children to run on.
                            var behaviour = loadingContainer.GetComponentInChildren<MonoBehaviour>();
                            behaviour.StartCoroutine(DestroyDelayed(loadingContainer));
                        }
                        else
                        {
                            loadingContainer.SetState(false);
                        }
                    }
            }
        }

        private IEnumerator DestroyDelayed(GameObject target)
        {
            yield return null;
            yield return null;
            Object.Destroy(target);
            _isDisabled = true;
        }
    }
}
