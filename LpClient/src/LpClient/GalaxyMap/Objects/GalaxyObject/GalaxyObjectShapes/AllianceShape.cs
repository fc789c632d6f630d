/*
 * Configures player alliance objects on the map. After the base type update, the info container
 * scales with the camera instead of fading with it. Every level update also reinitializes the
 * alliance slots from the new level value.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class AllianceShape : SubTypeIndependentShape
    {
        public override GalaxyObjectType Type
        {
            get { return GalaxyObjectType.PlayerAlliance; }
        }

        public override void UpdateType(GalaxyObject view, GalaxyObjectType type)
        {
            base.UpdateType(view, type);
            view.InfoContainer.GetComponent<ScaleWithCamera>().enabled = true;
            view.InfoContainer.GetComponent<FadeWithCamera>().enabled = false;
        }


        public override void UpdateLevel(GalaxyObject view, byte level)
        {
            base.UpdateLevel(view, level);
            view.AllianceSlotManager.InitializeSlots(level);
        }
    }
}
