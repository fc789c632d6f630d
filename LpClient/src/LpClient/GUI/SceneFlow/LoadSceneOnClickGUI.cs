/*
 * On click, asks the game state manager to switch to the scene chosen on this component.
 */
using LpClient.GameState;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.GUI.SceneFlow
{
    public class LoadSceneOnClickGUI : MonoBehaviour
    {
        public UnityScene scene;

        public void OnClick()
        {
            GameStateManager.Instance.SwitchScene(scene);
        }
    }
}
