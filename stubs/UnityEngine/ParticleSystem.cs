// Stand-in for the Unity engine: ParticleSystem and its renderer. Emits and draws nothing; keeps its settings and a play state timed against the stand-in Time.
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

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_EmissionRate; }
                set { m_System.m_EmissionRate = value; }
            }

            public MinMaxCurve rate
            {
                get { return m_System.m_EmissionRate; }
                set { m_System.m_EmissionRate = value; }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration
            {
                get { return m_System.m_Duration; }
                set { m_System.m_Duration = value; }
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_System.m_StartLifetime; }
                set { m_System.m_StartLifetime = value; }
            }
        }

        private bool m_EmissionEnabled = true;
        private MinMaxCurve m_EmissionRate = new MinMaxCurve(10f);
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        private bool m_Playing;
        private bool m_Paused;
        private float m_StartTime;

        public ParticleSystem()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public MainModule main { get { return new MainModule(this); } }
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        private bool Emitting { get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); } }

        public bool isPlaying { get { return Emitting && !m_Paused; } }
        public bool isStopped { get { return !IsAlive(); } }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            if (!m_Playing) return false;
            return m_Loop || Time.time - m_StartTime < m_Duration + m_StartLifetime.constant;
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!m_Paused || !m_Playing) m_StartTime = Time.time;
            m_Playing = true;
            m_Paused = false;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause() { m_Paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
