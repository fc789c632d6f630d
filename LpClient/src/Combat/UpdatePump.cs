/*
 * Runs the simulator synchronously in fixed 0.02-second steps until stopped; Simulator must be set
 * before starting.
 */
using System;
using System.Collections;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class UpdatePump : IUpdatePump
    {
        private const float DeltaTime = 0.02f;
        private bool _on;
        private readonly FInt _deltaTime;

        public UpdatePump()
        {
            _deltaTime = new FInt(DeltaTime);
        }

        public void StartSimulation()
        {
            _on = true;
            Simulator.StartSimulation();
            CombatLog.Debug("Simulation started");
            // Each pass creates a fresh iterator whose first MoveNext performs one simulator
            // update. Any exception is logged and rethrown, which ends the loop.
            while (_on)
            {
                try
                {
                    Update().MoveNext();
                }
                catch (Exception e)
                {
                    CombatLog.Error(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// If the pump is running, performs one last update, then clears the running flag and
        /// invokes the callback. If it is already stopped, the callback is not called.
        /// </summary>
        public void StopSimulation(Action callBack)
        {
            CombatLog.Debug("Stopping simulation on UpdatePump");
            while (_on)
            {
                Update().MoveNext();
                Stop(callBack).MoveNext();
            }
        }

        IEnumerator Update()
        {
            Simulator.OnUpdate(_deltaTime);

            yield return null;
        }

        private IEnumerator Stop(Action callBack)
        {
            _on = false;
            callBack();
            yield return null;
        }

        /// <summary>
        /// Play speed cannot be changed here; all three play-speed methods throw.
        /// </summary>
        public PlaySpeed TogglePlaySpeed()
        {
            throw new NotSupportedException();
        }

        public PlaySpeed GetCurrentPlaySpeed()
        {
            throw new NotSupportedException();
        }

        public void SetPlaySpeed(PlaySpeed speed)
        {
            throw new NotSupportedException();
        }

        public ISimulator Simulator { get; set; }
    }
}
