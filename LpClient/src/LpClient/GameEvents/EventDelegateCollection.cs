using System;
using System.Collections.Generic;

namespace LpClient.GameEvents
{
    /// <summary>
    /// Listeners for one event type; adds and removes made while firing are held back and applied
    /// after the loop, so the set is never changed while it is iterated.
    /// </summary>
    public class EventDelegateCollection
    {
        private bool _isFiring;
        private HashSet<Delegate> _delegates = new HashSet<Delegate>();
        private HashSet<Delegate> _toBeAdded = new HashSet<Delegate>();
        private HashSet<Delegate> _toBeRemoved = new HashSet<Delegate>();

        public void Add(Delegate d)
        {
            if (!_isFiring)
                _delegates.Add(d);
            else
                _toBeAdded.Add(d);
        }

        public void Remove(Delegate d)
        {
            if (!_isFiring)
                _delegates.Remove(d);
            else
                _toBeRemoved.Add(d);
        }

        public void Fire(GameEvent e)
        {
            // The flag is reset and queued adds and removes are applied even if a handler throws.
            _isFiring = true;
            try
            {
                foreach (var @delegate in _delegates)
                {
                    @delegate.DynamicInvoke(e);
                }
            }
            finally
            {
                _isFiring = false;

                //clear the delegates that were removed while firing
                foreach (var @delegate in _toBeRemoved)
                {
                    _delegates.Remove(@delegate);
                }
                _toBeRemoved.Clear();
                //add the delegates that were added while firing
                foreach (var @delegate in _toBeAdded)
                {
                    _delegates.Add(@delegate);
                }
                _toBeAdded.Clear();
            }
        }
    }
}
