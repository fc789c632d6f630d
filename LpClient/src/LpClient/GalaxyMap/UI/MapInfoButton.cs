/*
 * Hands the info click to the shape handler that matches the selected object's galaxy type.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    public class MapInfoButton : GenericWorldSpaceButton
    {
        public override void OnClick()
        {
            base.OnClick();
            if (SelectedObject == null)
            {
                return;
            }
            // The byte Type is cast to GalaxyObjectType to choose the handler.
            GalaxyObjectShape shape = SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter((GalaxyObjectType)SelectedObject.Data.Type);
            shape.HandleInfoButtonOnClick(this, SelectedObject);
        }
    }
}
