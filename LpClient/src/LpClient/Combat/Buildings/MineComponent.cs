/*
 * Acts as the mine's view. It hides the mine whenever it is enabled and ignores the captured and
 * not-captured graphic switches. It spawns an explosion sized to the configured damage range. A
 * battle radar reveal adds a one-off BuildingBlink and then shows the mine's graphic.
 */
using Combat;
using Common.Constants;
using CommonData;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class MineComponent : BuildingComponent, IMineView
    {
        public GameObject Graphic;
        public GameObject MineExplosion;
        public GameObject Border;

        private void OnEnable()
        {
            // Hiding happens on every enable, so a revealed mine is hidden again if its object is
            // re-enabled.
            this.Graphic.SetActive(false);
            this.Border.SetActive(false);
        }

        /// <summary>
        /// These overrides leave out the base call, so the base Graphic child and construction
        /// graphic are never toggled for mines.
        /// </summary>
        public override void TurnToCapturedGraphic()
        {
        }

        public override void TurnToNotCapturedGraphic(bool isAttack)
        {
        }

        public void InstantiateExplosion()
        {
            var explosion = (GameObject)Instantiate(this.MineExplosion, transform.position, Quaternion.identity);
            var constant = Conf.Instance.GetBuildingConstant(BuildingType.Mine);
            // The first damage range is doubled to give a diameter; for example, a range of 1.5
            // scales the explosion to 3.
            var scale = constant.DamageRange[0] * 2;

            explosion.transform.localScale = new Vector3(scale, scale, scale);
            AudioManager.Instance.PlaySound(SoundName.MineExplosion);
        }

        public void DoBattleRadarBlink()
        {
            // A new BuildingBlink is added for each reveal; it destroys itself after its single
            // blink.
            var blink = this.gameObject.AddComponent<BuildingBlink>();
            blink.BattleRadarBlink();
            ShowMine();
        }

        public void ShowMine()
        {
            this.Graphic.SetActive(true);
        }

        public void DestroyMine()
        {
            Destroy(this.gameObject);
        }
    }
}
