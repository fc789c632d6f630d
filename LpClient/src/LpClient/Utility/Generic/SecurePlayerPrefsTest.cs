/*
 * On Start, writes a sample int, float and string through SecurePlayerPrefs and flushes them to
 * disk.
 */
using UnityEngine;

namespace LpClient.Utility.Generic
{
    public class SecurePlayerPrefsTest : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            SecurePlayerPrefs.SetInt("hi1", 21312);
            SecurePlayerPrefs.SetFloat("hi2", 8665.232F);
            SecurePlayerPrefs.SetString("hi3", "hello world");
            SecurePlayerPrefs.Save();
        }
    }
}
