/*
 * Keeps the event tutorial's progress in persistent data: a count of attacks done, and the
 * accumulated damage for each tutorial building. Building ids are derived from the building's
 * index in `EventTutorialConstant.Buildings` through `GuidGenerator.CreateGuidFromInt`. Every
 * method that touches damage therefore addresses the same key for the same index. Damage keys are
 * `DamagePersistenceKey` followed by that id.
 */
using CommonData.EntityCommons;
using Common.Constants;
using Common.Logic;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;

namespace LpClient.Event
{
    public class EventTutorialPersistence
    {
        const string DamagePersistenceKey = "EventTutorialDamage:";
        const string AttacksDonePersistenceKey = "EventTutorialAttacksDone";

        public static void IncrementAttacksDone()
        {
            int attacksDone = PersistentData.LoadData<int>(AttacksDonePersistenceKey);
            attacksDone++;
            PersistentData.SaveData(AttacksDonePersistenceKey, attacksDone);
        }

        public static int GetAttacksDone()
        {
            int attacksDone = PersistentData.LoadData<int>(AttacksDonePersistenceKey);
            return attacksDone;
        }

        /// <summary>
        /// For each layout entry flagged `IsDestroyed`, it writes the building's max health at its
        /// level as its damage, so it loads as fully damaged. The value replaces any stored damage
        /// instead of adding to it. `Level` is used as an index into `MaxHealth`.
        /// </summary>
        public static void SetDestroyedBuildingsAsDestroyed()
        {
            var eventTutorialConstant = Conf.Instance.EventTutorialConstant;

            for (int index = 0; index < eventTutorialConstant.Buildings.Length; index++)
            {
                var eventTutorialBuildingLayoutConstant = eventTutorialConstant.Buildings[index];

                if (eventTutorialBuildingLayoutConstant.IsDestroyed)
                {
                    var buildingconstant =
                        Conf.Instance.GetBuildingConstant(eventTutorialBuildingLayoutConstant.BuildingType);
                    Guid buildingId = GuidGenerator.CreateGuidFromInt(index);
                    PersistentData.SaveData(DamagePersistenceKey + buildingId,
                                            buildingconstant.MaxHealth[eventTutorialBuildingLayoutConstant.Level]);
                }
            }
        }

        /// <summary>
        /// Returns one entry per tutorial building in layout order, whether or not damage was ever
        /// saved for it, with the id derived from its index.
        /// </summary>
        public static EventBuildingDamageStateCommon[] LoadDamages()
        {
            List<EventBuildingDamageStateCommon> damageStates = new List<EventBuildingDamageStateCommon>();
            var eventTutorialConstant = Conf.Instance.EventTutorialConstant;

            for (int index = 0; index < eventTutorialConstant.Buildings.Length; index++)
            {
                Guid buildingId = GuidGenerator.CreateGuidFromInt(index);
                int damage = PersistentData.LoadData<int>(DamagePersistenceKey + buildingId);

                EventBuildingDamageStateCommon eventBuildingDamageStateCommon = new EventBuildingDamageStateCommon
                {
                    Id = buildingId,
                    Damage = damage,
                };
                damageStates.Add(eventBuildingDamageStateCommon);
            }

            return damageStates.ToArray();
        }

        /// <summary>
        /// Adds to the stored damage for that building. It reads and writes the same key, so
        /// repeated calls accumulate.
        /// </summary>
        public static void AddDamage(Guid buildingId, int damage)
        {
            int oldDamage = PersistentData.LoadData<int>(DamagePersistenceKey + buildingId);
            oldDamage += damage;
            PersistentData.SaveData(DamagePersistenceKey + buildingId, oldDamage);
        }
    }
}
