/*
 * Debug helper that adds the given amount to the own player's gem count.
 */
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.GUI.Tools
{
    public class MiscTestTool : MonoBehaviour
    {
        public void AddGems(int amount)
        {
            ClientCache.OwnPlayer.Gems += amount;
        }
    }
}
