/*
 * At Awake, registers the UIRoot on this GameObject with UiSpawner so that spawned screens can be
 * parented to it.
 */
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.UIRevamped.UiSpawner
{
    public class RegisterRootWithUiSpawner : MonoBehaviour
    {
        void Awake()
        {
            var uiRoot = GetComponent<UIRoot>();
            SingletonMonoBehaviourSimple<UiSpawner>.Instance.RegisterUiRoot(uiRoot);
        }
    }
}
