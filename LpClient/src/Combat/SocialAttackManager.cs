/*
 * Collects building damage and destruction during an attack and sends them to the server in
 * batches through the abstract SendDamagesToServer. The constructor subscribes to building damage,
 * building destruction and unit death, and those handlers fill the per-batch collections. After
 * StartUpdatingToServer, OnUpdate sends a batch each time the configured interval elapses.
 * UpdateFinalDamagesToServer stops the periodic sends and sends one last batch marked final.
 * Server replies pass through UpdateHealthsOnClient or UpdateDamagesOnClient, which fold in local
 * damage not yet sent, and ErrorCallBack can end the attack early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.MathUtils.FixedPointMath;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Combat
{
    public abstract class SocialAttackManager
    {
        protected CombatBuildingManager CombatBuildingManager;

        protected VCR Vcr;
        protected int LastReplayStreamIndex;

        private bool _final;

        private FInt _currentTime;
        private FInt _interval;

        protected bool IsOn;

        private bool _interrupted;

        public event Action<bool> OnAttackDone = (a) => { };
        public event Action<BuildingHealthStateCommon[]> HealthStatesReceived = (a) => { };
        public event Action<EventBuildingDamageStateCommon[]> DamageStatesReceived = (a) => { }; 
        /// <summary>
        /// Per-building damage summed since the last send, keyed by building id, so there is one
        /// entry per building; cleared after each send.
        /// </summary>
        protected Dictionary<Guid, BuildingDamageStateCommon> DamagesSinceLastUpdate = new Dictionary<Guid, BuildingDamageStateCommon>();
        protected List<Guid> DestroyedUnitsSinceLastUpdate = new List<Guid>();

        protected SocialAttackManager(CombatBuildingManager combatBuildingManager, ArmySpawner armySpawner, VCR vcr)
        {
            CombatBuildingManager = combatBuildingManager;
            CombatBuildingManager.OnBuildingDamaged += HandleBuildingDamaged;
            CombatBuildingManager.OnBuildingDestroyed += HandleBuildingDestroyed;
            armySpawner.OnUnitDead += HandleUnitDead;
            _final = false;
            Vcr = vcr;
        }

        protected abstract void SendDamagesToServer(BuildingDamageStateCommon[] attackStates, bool final,
            Action callBack = null, Action<ErrorCode, byte> errorCallBack = null);

        /// <summary>
        /// Leaves every field unset and subscribes to nothing, so the handlers below collect
        /// nothing.
        /// </summary>
        protected SocialAttackManager() { }

        private void HandleBuildingDestroyed(BuildingType type, CombatBuilding building)
        {
            // The HQ's destruction is never recorded in the batch.
            if (type == BuildingType.HQ)
                return;

            var buildingId = building.BuildingModel.BuildingCommon.Id;
            if (DamagesSinceLastUpdate.ContainsKey(buildingId))
            {
                DamagesSinceLastUpdate[buildingId].IsDestroyed = true;
            }
            else
            {
                DamagesSinceLastUpdate.Add(
                    buildingId,
                    new BuildingDamageStateCommon
                    {
                        Id = buildingId,
                        IsDestroyed = true,
                    }
                );
            }
        }

        private void HandleBuildingDamaged(Guid buildingId, FInt damage)
        {
            if (DamagesSinceLastUpdate.ContainsKey(buildingId))
            {
                // Each hit is converted with ToInt before adding, so the total is a sum of per-hit
                // integers.
                DamagesSinceLastUpdate[buildingId].Damage += damage.ToInt();
            }
            else
            {
                DamagesSinceLastUpdate.Add(
                    buildingId,
                    new BuildingDamageStateCommon
                    {
                        Damage = damage.ToInt(),
                        Id = buildingId
                    }
                );
            }
        }

        protected void UpdateHealthsOnClient(short returnCode, BuildingHealthStateCommon[] healthStates)
        {
            foreach (var localDamage in DamagesSinceLastUpdate)
            {
                var healthState = healthStates.FirstOrDefault(b => b.Id == localDamage.Key);
                if (healthState != null)
                {
                    // Server health minus damage this client has not sent yet; e.g. server 100
                    // with 30 unsent gives 70.
                    healthState.Health -= localDamage.Value.Damage;
                    // Keeps the server flag and also marks buildings destroyed locally since the
                    // last send.
                    healthState.IsDestroyed = healthState.IsDestroyed || localDamage.Value.IsDestroyed;
                }
                else
                {
                    CombatLog.Debug("Building not found from server: " + localDamage.Key);
                }
            }

            HealthStatesReceived.Invoke(healthStates);
        }

        public void ErrorCallBack(ErrorCode errorCode, byte subErrorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.OkOutOfSync:
                    // OkOutOfSync ends the attack with true and OperationDenied with false; other
                    // codes change nothing. Setting _interrupted makes the final update skip its
                    // send.
                    _interrupted = true;
                    OnAttackDone.Invoke(true);
                    break;
                case ErrorCode.OperationDenied:
                    _interrupted = true;
                    OnAttackDone.Invoke(false);
                    break;
            }
        }

        protected void UpdateDamagesOnClient(short returnCode, EventBuildingDamageStateCommon[] damageStates)
        {
            // A null reply raises no event; matched entries get the unsent local damage added to
            // the server's value.
            if (damageStates != null)
            {
                foreach (var localDamage in DamagesSinceLastUpdate)
                {
                    var damageState = damageStates.FirstOrDefault(b => b.Id == localDamage.Key);
                    if (damageState != null)
                    {
                        var state = damageStates.First(b => b.Id == localDamage.Key);
                        state.Damage += localDamage.Value.Damage;
                    }
                    else
                    {
                        CombatLog.Debug("Building not found from server: " + localDamage.Key);
                    }
                }

                DamageStatesReceived.Invoke(damageStates);
            }
        }

        private void HandleUnitDead(UnitCommon unitCommon)
        {
            DestroyedUnitsSinceLastUpdate.Add(unitCommon.Id);
        }

        public virtual void StartUpdatingToServer()
        {
            CombatLog.Info("Starting to update damages to server");
            IsOn = true;
            _interval = new FInt(Conf.Instance.NetworkConstant.SocialAttackDamageUpdateRate);
        }

        public virtual void UpdateFinalDamagesToServer(Action callBack, Action<ErrorCode, byte> errorCallBack)
        {
            CombatLog.Info("Updating final damages to server");
            IsOn = false;
            _final = true;

            // After an interruption nothing is sent and the callback runs at once; otherwise the
            // callback is passed on with the final send.
            if (_interrupted)
            {
                callBack.Invoke();
            }
            else
            {
                UpdateDamagesToServer(callBack, errorCallBack);
            }
        }

        public virtual void GetHealths(Action<short, BuildingHealthStateCommon[]> callBack) { }

        public virtual void OnUpdate(FInt deltaTime)
        {
            if (!IsOn)
                return;

            _currentTime = _currentTime + deltaTime;

            // Fires when accumulated time reaches the interval and restarts from zero, dropping
            // any excess; e.g. interval 2 with steps of 0.7 sends at 2.1, and the next count
            // starts at 0.
            if (_currentTime >= _interval)
            {
                UpdateDamagesToServer();
                _currentTime = new FInt(0);
            }
        }

        private void UpdateDamagesToServer(Action callBack = null, Action<ErrorCode, byte> errorCallBack = null)
        {
            // The values are copied to an array before the send, because the dictionary is cleared
            // right after the call returns, whatever the callbacks later report.
            var attackStates = DamagesSinceLastUpdate.Values.ToArray();
            SendDamagesToServer(attackStates, _final, callBack, errorCallBack);

            ClearCollectionsSentToServer();
        }

        private void ClearCollectionsSentToServer()
        {
            // Dead unit ids are cleared with each batch even though they are not part of the array
            // sent above.
            DestroyedUnitsSinceLastUpdate.Clear();
            DamagesSinceLastUpdate.Clear();
        }
    }
}
