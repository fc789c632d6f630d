/*
 * Map shape for Relay-type galaxy objects; it only reports that type and otherwise keeps the
 * sub-type-independent base behaviour.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes
{
    public class RelayShape : SubTypeIndependentShape
    {
        public override GalaxyObjectType Type
        {
            get
            {
                return GalaxyObjectType.Relay;
            }
        }
    }
}
