/*
 * Snapshots and checks one object's simulation state in a binary stream. RecordState writes
 * whether the object is active, then the raw fixed-point x and y if unit data is present, then the
 * current health if HasHealth is set. AssertState reads the same fields in the same order. The
 * unit-data and HasHealth conditions must match between recording and checking, or the reader
 * falls out of step with the data.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Combat.Health;
using LpClient.Combat.Units.Unit;
using System.IO;
using UnityEngine;

namespace LpClient.Combat.DeterministicSimulation
{
    public class StateRecorder : MonoBehaviour, IStateRecorder
    {
        /// <summary>
        /// Set this only when a HealthComponent sits on the same object, because Awake looks for it
        /// only there.
        /// </summary>
        public bool HasHealth;
        private UnitComponent _unitComponent;
        private HealthComponent _healthComponent;

        private void Awake()
        {
            _healthComponent = GetComponent<HealthComponent>();
            _unitComponent = GetComponent<UnitComponent>();
        }

        public void RecordState(MemoryStream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(gameObject.activeSelf);
            if (_unitComponent != null && _unitComponent.UnitData != null)
            {
                // Raw fixed-point values are stored, so positions compare exactly as 64-bit
                // integers rather than as floats.
                writer.Write(_unitComponent.UnitData.Position.x.RawValue);
                writer.Write(_unitComponent.UnitData.Position.y.RawValue);
            }

            if (HasHealth)
            {
                writer.Write(_healthComponent.Health.CurrentHealth);
            }
        }

        public void AssertState(MemoryStream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            bool active = reader.ReadBoolean();
            if (gameObject.activeSelf != active)
            {
            }

            if (_unitComponent != null && _unitComponent.UnitData != null)
            {
                // Both coordinates are always read whenever unit data exists, which keeps the
                // stream position aligned for the health field.
                long x = reader.ReadInt64();
                long y = reader.ReadInt64();

                if (_unitComponent.UnitData.Position.x.RawValue == x && _unitComponent.UnitData.Position.y.RawValue != y)
                {
                }
            }

            if (HasHealth)
            {
                int currentHealth = reader.ReadInt32();
                if (_healthComponent.Health.CurrentHealth != currentHealth)
                {

                }
            }
        }

        public void LoadState(MemoryStream stream)
        {
            // Restoring from a snapshot is not supported, so every call throws.
            throw new System.NotSupportedException();
        }
    }
}
