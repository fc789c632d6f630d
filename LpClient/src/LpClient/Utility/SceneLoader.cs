/*
 * After an optional delay, switches through GameStateManager either to the configured scene or,
 * when no scene name is set, to the configured game state. With AutoLoad set, this happens at
 * Start.
 */
using LpClient.GameState;
using UnityEngine;
using UnityEngine.SceneManagement;
using WebSocketSharp;


namespace LpClient.Utility
{
public class SceneLoader : MonoBehaviour
{
    public bool AutoLoad = false;

    public float delay = 0;

    public LpClient.Utility.UnityDataClasses.UnityScene scene;

    public GameState.GameState State;

    public SceneLoader() { }

    //---------------------------------------------------------------------

    public void Start()
    {
        if (AutoLoad) {
            LoadScene();
        }
    }

    public void LoadScene() {
        // delay is in seconds. SwitchScene is found by name through Invoke.
        Invoke("SwitchScene", delay);
    }

    private void SwitchScene()
    {
        if (!scene.sceneName.IsNullOrEmpty())
            GameStateManager.Instance.SwitchScene(scene);
        else
            GameStateManager.Instance.SwitchState(State);
    }

    public void LoadSceneDirectly()
    {
        // Bypasses GameStateManager and the delay and loads the scene asynchronously.
        SceneManager.LoadSceneAsync(scene.sceneName);

    }

}
}
