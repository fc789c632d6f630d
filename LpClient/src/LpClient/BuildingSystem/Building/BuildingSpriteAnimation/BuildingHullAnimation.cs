/*
 * On wake, tints this object's sprite mask with the own player's colour set, applied through the
 * SpriteAnimation8Direction found on this object or a parent.
 */
using LpClient.GameEvents;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingSpriteAnimation
{
    public class BuildingHullAnimation : MonoBehaviour
    {
        private void Awake()
        {
            SpriteAnimation8Direction animation = GetComponentInParent<SpriteAnimation8Direction>();
            SpriteColorFX.SpriteColorMasks3 spriteMask = GetComponent<SpriteColorFX.SpriteColorMasks3>();
            var colorSetConstant = Common.Constants.Conf.Instance.GetColorSetConstant(ClientCache.OwnPlayer.Color);
            animation.SetColorToMask(colorSetConstant, spriteMask);
        }
    }
}
