/*
 * Lets code without its own MonoBehaviour run coroutines on a single host object that is created
 * lazily and survives scene loads.
 */
using UnityEngine;
using System.Collections;

namespace LpClient.Utility
{
public class MonoCoroutineHelper : MonoBehaviour {

    private static MonoCoroutineHelper Helper = null;
    public Coroutine CurrentCoroutine;

    public static Coroutine HelpStartCoroutine( IEnumerator coroutineEnumerator ) 
    {
        if (Helper == null) 
        {
            GameObject GO = new GameObject("CoroutineHelper");
            Helper = GO.AddComponent<MonoCoroutineHelper>();
            // Kept across scene loads so that coroutines started here are not stopped by a scene
            // change.
            DontDestroyOnLoad(Helper);
        }
        return Helper.StartCoroutine(coroutineEnumerator);
    }

    /// <summary>
    /// Does nothing if no coroutine has ever been started, since the host does not exist yet.
    /// </summary>
    public static void HelpStopCoroutine( Coroutine coroutine ) 
    {
        if (Helper != null) 
        {
            Helper.StopCoroutine(coroutine);
        }
    }

}
}
