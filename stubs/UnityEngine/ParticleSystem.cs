// Stand-in for the Unity engine: ParticleSystem and its renderer. Emits and draws nothing; keeps its settings. A system plays once on awake and is alive for Unity's default duration plus start lifetime.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }

            public MinMaxCurve rate
            {
                get { return m_System.m_EmissionRate; }
                set { m_System.m_EmissionRate = value; }
            }
        }

        private bool m_EmissionEnabled = true;
        private MinMaxCurve m_EmissionRate = new MinMaxCurve(10f);

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public Color startColor { get; set; } = Color.white;

        private const float DefaultDuration = 5f;
        private const float DefaultStartLifetime = 5f;
        private readonly float m_StartTime = Time.time;

        public bool IsAlive() { return Time.time - m_StartTime < DefaultDuration + DefaultStartLifetime; }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
