/*
 * Tracks a portal's units in two lists, those still training and those finished, and notifies
 * separate listener sets when either list changes. Add sorts each unit by its IsBuilding flag and
 * adds a training unit's build time to the queue total. Update, called repeatedly, moves each unit
 * whose timestamp plus build time has passed into the finished list, and Speedup moves all of them
 * at once. Remaining time is read from the last queued unit, so the queue is taken to finish in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using Common.Constants;
using LpClient.Network;

namespace LpClient.BuildingSystem
{
    class PortalUnits
    {
        public PortalUnits()
        {
            _trainedUnits = new List<UnitCommon>();
            _trainingUnits = new List<UnitCommon>();
        }

        public List<UnitCommon> GetTrainingUnits()
        {
            // Returns the live list, not a copy; callers that change it bypass the listeners.
            return _trainingUnits;
        }

        public List<UnitCommon> GetTrainedUnits()
        {
            return _trainedUnits;
        }

        /// <summary>
        /// A new list, with training units first and then trained ones.
        /// </summary>
        public List<UnitCommon> GetAllUnits()
        {
            var result = new List<UnitCommon>();
            result.AddRange(_trainingUnits);
            result.AddRange(_trainedUnits);
            return result;
        }

        public void Add(UnitCommon unit)
        {
            if (unit.IsBuilding)
            {
                _trainingUnits.Add(unit);
                // The build time comes from the unit's constant table, indexed by level. Only
                // training units add to the queue total that GetTotalTrainingTimeSeconds returns.
                int time = Conf.Instance.GetUnitConstant((CommonData.TypeEnums.UnitType)unit.Type).BuildTime[unit.Level];
                _currentQueueTotalTime += time;
                FireTrainingChanged();
            }
            else
            {
                _trainedUnits.Add(unit);
                FireTrainedChanged();
            }
        }

        /// <summary>
        /// Trains the units.
        /// </summary>
        public void Update()
        {
            // Finished units are collected here and removed in a second loop, because removing
            // from _trainingUnits while enumerating it would throw.
            List<UnitCommon> trained = new List<UnitCommon>();
            foreach (UnitCommon unit in _trainingUnits)
            {
                int time = Conf.Instance.GetUnitConstant((CommonData.TypeEnums.UnitType)unit.Type).BuildTime[unit.Level];

                // A unit stamped at T with a 30 second build time counts as finished once server
                // time reaches T + 30 seconds.
                if (ServerTime.UtcNow >= unit.BuildTimeStamp + TimeSpan.FromSeconds(time))
                {
                    trained.Add(unit);
                    _trainedUnits.Add(unit);
                    unit.IsBuilding = false;
                    FireTrainedChanged();
                }
            }

            foreach (UnitCommon unit in trained)
            {
                _trainingUnits.Remove(unit);
                // The total resets only when the queue is empty, so while units remain it still
                // counts the ones that have finished.
                if (_trainingUnits.Count == 0)
                {
                    _currentQueueTotalTime = 0;
                }
                // Fires once for each finished unit, as the trained event above does.
                FireTrainingChanged();
            }
        }

        public void Speedup()
        {
            // Each training unit is marked as built and moved over; the total resets because
            // nothing is left in training.
            foreach (UnitCommon common in _trainingUnits)
            {
                common.IsBuilding = false;
                _trainedUnits.Add(common);
            }

            _trainingUnits.Clear();
            _currentQueueTotalTime = 0;
            FireTrainingChanged();
            FireTrainedChanged();
        }

        public void RemoveTrained(Guid unitId)
        {
            UnitCommon common = _trainedUnits.FirstOrDefault((u) => u.Id == unitId);

            if (common != null)
            {
                _trainedUnits.Remove(common);
                FireTrainedChanged();
            }
        }

        public float GetTotalTrainingTimeSeconds()
        {
            return _currentQueueTotalTime;
        }

        public float GetTrainingTimeLeftSeconds()
        {
            // With the last unit stamped at T, a 30 second build time and now at T + 10, this
            // gives 20. An empty queue gives 0.
            return (float)(GetLastCompleteTime() - ServerTime.UtcNow).TotalSeconds;
        }

        public DateTime GetLastCompleteTime()
        {
            if (_trainingUnits.Count > 0)
            {
                //Training units
                UnitCommon lastUnit = _trainingUnits[_trainingUnits.Count - 1];
                TimeSpan lastUnitBuildTime = TimeSpan.FromSeconds(
                    Conf.Instance.GetUnitConstant(lastUnit.Type).BuildTime[lastUnit.Level]);

                DateTime lastUnitCompleteTime = lastUnit.BuildTimeStamp + lastUnitBuildTime;
                return lastUnitCompleteTime;
            }
            else
            {
                //Nothing in queue
                return ServerTime.UtcNow;
            }
        }

        public void Clear()
        {
            // Empties both lists and fires both events, even when the lists were already empty.
            _trainingUnits.Clear();
            _trainedUnits.Clear();
            _currentQueueTotalTime = 0;
            FireTrainedChanged();
            FireTrainingChanged();
        }

        public void RegisterTrainingChangeListener(Action listener)
        {
            // Listeners are kept in a HashSet, so registering the same delegate twice keeps one
            // entry, and it is called once per change.
            if (!_unitTrainingChangedListeners.Contains(listener))
            {
                _unitTrainingChangedListeners.Add(listener);
            }
        }

        public void UnRegisterTrainingChangeListener(Action listener)
        {
            if (_unitTrainingChangedListeners.Contains(listener))
            {
                _unitTrainingChangedListeners.Remove(listener);
            }
        }

        public void RegisterTrainedChangeListener(Action listener)
        {
            if (!_unitTrainedChangedListeners.Contains(listener))
            {
                _unitTrainedChangedListeners.Add(listener);
            }
        }

        public void UnRegisterTrainedChangeListener(Action listener)
        {
            if (_unitTrainedChangedListeners.Contains(listener))
            {
                _unitTrainedChangedListeners.Remove(listener);
            }
        }

        #region Data members

        private readonly List<UnitCommon> _trainedUnits;
        private readonly List<UnitCommon> _trainingUnits;
        private float _currentQueueTotalTime;

        #endregion

        #region House class members

        private readonly HashSet<Action> _unitTrainingChangedListeners = new HashSet<Action>();
        private readonly HashSet<Action> _unitTrainedChangedListeners = new HashSet<Action>();

        private void FireTrainingChanged()
        {
            FireChanged(_unitTrainingChangedListeners);
        }

        private void FireTrainedChanged()
        {
            FireChanged(_unitTrainedChangedListeners);
        }

        private void FireChanged(HashSet<Action> listeners)
        {
            foreach (Action listener in listeners)
            {
                // An exception from one listener is swallowed so the remaining listeners still
                // run.
                try
                {
                    if (listener != null)
                    {
                        listener();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
