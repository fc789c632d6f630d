/*
 * Holds an Enable flag but does nothing in its per-frame update.
 */
using LpClient.GameSystems;
using UnityEngine;

namespace LpClient.Utility
{
public class Hotkeys : MonoBehaviour
{
    public bool Enable;

    private void Update()
    {
    }
}
}
