/*
 * Holds a squad's data and target type for its dropship; DeploySquad activates the object and
 * moves it to the squad's position, so SetSquadData must be called first.
 */
using Combat;
using Combat.Army;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Combat.Units.Squad
{
    // ReSharper disable once CheckNamespace
    public class SquadComponent : MonoBehaviour, ISquadView
    {
        private SquadData _squadData;
        private TargetType _currentTargetType;

        public void SetSquadData(SquadData squadData)
        {
            _squadData = squadData;
        }

        public void DeploySquad()
        {
            gameObject.SetActive(true);

            transform.position = _squadData.Position.Convert();
        }

        public void SetTargetType(TargetType targetType)
        {
            _currentTargetType = targetType;
        }
    }
}
