/*
 * Drives the black hole building's visuals. The AlwaysOn child is shown only while the game is in
 * the attack state. The Active child's animator is slowed to match the configured active time.
 * SetActive, SetRecovery and Reset switch the Active and Recovery children so that at most one of
 * them is on. The captured and not-captured overrides extend the base graphic switch by also
 * hiding or showing Active, Recovery and Static.
 */
using Combat;
using Common.Constants;
using CommonData;
using CommonData.TypeEnums;
using LpClient.GameState;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Buildings
{
    public class BlackHoleBuildingComponent : BuildingComponent, IBlackHoleBuildingView
    {
        [Header("Always on setting")]
        public Transform AlwaysOn;

        public Transform Active;
        public Transform Recovery;
        public GameObject Static;

        public void InitializeBlackHole()
        {
            AlwaysOn.SetState(GameStateManager.Instance.CurrentState() == GameState.GameState.Attack);

            var animator = this.Active.GetComponent<Animator>();
            if (animator != null)
            {
                var building = Conf.Instance.GetBuildingConstant(BuildingType.BlackHole);
                // Speed is the inverse of the active time: with ActiveTimeSeconds 4 the speed is
                // 0.25, so a clip lasting one second at normal speed stretches over four seconds.
                animator.speed = 1f / building.ActiveTimeSeconds;
            }
        }

        public override void TurnToNotCapturedGraphic(bool isAttack)
        {
            base.TurnToNotCapturedGraphic(isAttack);

            // These parts are enabled as objects here, but which of Active and Recovery actually
            // shows is still decided by SetActive, SetRecovery and Reset.
            this.Active.gameObject.SetActive(true);
            this.Recovery.gameObject.SetActive(true);
            this.Static.SetActive(true);
        }

        public override void TurnToCapturedGraphic()
        {
            base.TurnToCapturedGraphic();

            this.Active.gameObject.SetActive(false);
            this.Recovery.gameObject.SetActive(false);
            this.Static.SetActive(false);
        }

        public void SetActive()
        {
            this.Active.SetState(true);
            this.Recovery.SetState(false);
        }

        public void SetRecovery()
        {
            this.Active.SetState(false);
            this.Recovery.SetState(true);
        }

        public void Reset()
        {
            this.Active.SetState(false);
            this.Recovery.SetState(false);
        }
    }
}
