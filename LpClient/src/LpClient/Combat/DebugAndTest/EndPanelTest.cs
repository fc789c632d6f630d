/*
 * On Start, calls SetInfo on the EndUi of the same GameObject with fixed sample data: seven units
 * of five types, repeats included, and resources of 100 credit, 20 alloy, 10 exo and 65 plastic.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.Combat.UI;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class EndPanelTest : MonoBehaviour
    {
        private void Start()
        {
            // GetComponent returns null when no EndUi is on this object, and the SetInfo call then
            // throws.
            var endUi = GetComponent<EndUi>();
            endUi.SetInfo(this, true, new[]
                {
                    new UnitCommon { Type = (byte) UnitType.AlloySpitter },
                    new UnitCommon { Type = (byte) UnitType.AlloySpitter },
                    new UnitCommon { Type = (byte) UnitType.EliteAlloySpitter },
                    new UnitCommon { Type = (byte) UnitType.PlasticTwister },
                    new UnitCommon { Type = (byte) UnitType.EliteAssaultGroundtrooper },
                    new UnitCommon { Type = (byte) UnitType.AssaultGroundtrooper },
                    new UnitCommon { Type = (byte) UnitType.ElitePlasticTwister }
                },
                new ResourceGroupCommon { Credit = 100, Alloy = 20, Exo = 10, Plastic = 65 }
                );
        }
    }
}
