/*
 * On each frame where Escape goes down, either quits the application or loads the scene named by
 * nextScene, depending on action, which defaults to Exit.
 */
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.Utility
{
public class HandleBackButton : MonoBehaviour
{
    public UnityScene nextScene;

    public HandleAction action = HandleAction.Exit;

    public enum HandleAction
    {
        ChangeScene,
        Exit,
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (action == HandleAction.Exit)
                Application.Quit();
            else if (action == HandleAction.ChangeScene)
                Application.LoadLevel(nextScene.sceneName);
        }
    }
}
}
