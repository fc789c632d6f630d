/*
 * Acts as the EMP effect object that InstantiateEmp places under a building. StartDeactivation
 * finds or adds a BuildingBlink on the parent, scales this effect to the building's footprint and
 * starts blinking. StopDeactivation restores the sprites' intensity and destroys this effect
 * object. Both methods require a parent.
 */
using LpClient.BuildingSystem.Building;
using UnityEngine;
using Combat;

namespace LpClient.Combat.Buildings
{
    public class DefenceDeactivationComponent : MonoBehaviour, IDefenceDeactivationView
    {
        private BuildingBlink _blink;

        private void Initialize()
        {
            this._blink = this.transform.parent.GetComponent<BuildingBlink>();

            if (this._blink == null)
            {
                this._blink = this.transform.parent.gameObject.AddComponent<BuildingBlink>();
            }

            var building = this.transform.parent.GetComponent<BuildingProperties>();

            if (building != null)
            {
                // The scale is half the building size, with x reused for z; for example, size (4,
                // 2) gives (2, 1, 2).
                this.transform.localScale = new Vector3(building.Size.x / 2, building.Size.y / 2, building.Size.x / 2);
            }
        }

        public void StartDeactivation()
        {
            this.Initialize();
            this._blink.StartBlink();
        }

        public void StopDeactivation()
        {
            this._blink.StopBlink();

            Destroy(this.gameObject);
        }
    }
}
