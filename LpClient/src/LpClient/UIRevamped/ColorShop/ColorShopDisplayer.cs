/*
 * A MonoBehaviour whose enable hook does nothing.
 */
using UnityEngine;

namespace LpClient.UIRevamped.ColorShop
{
    public class ColorShopDisplayer : MonoBehaviour
    {
        private void OnEnable()
        {
        }
    }
}
