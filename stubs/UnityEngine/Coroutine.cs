// Stand-in for the Unity engine: Coroutine, a running IEnumerator of a MonoBehaviour, stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        // Runs the routine until its next yield; nested IEnumerators (and CustomYieldInstructions) run in place.
        internal void Step()
        {
            m_Wait = null;
            while (!m_Done && m_Stack.Count > 0)
            {
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, m_Owner);
                    m_Done = true;
                    return;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = y;
                m_YieldFrame = Time.frameCount;
                var ws = y as WaitForSeconds;
                if (ws != null)
                    m_ResumeAt = Time.time + ws.m_Seconds;
                return;
            }
            m_Done = true;
        }

        internal bool Ready(EngineLoop.Phase phase)
        {
            var w = m_Wait;
            if (w is WaitForEndOfFrame)
                return phase == EngineLoop.Phase.EndOfFrame;
            if (w is WaitForFixedUpdate)
                return phase == EngineLoop.Phase.Fixed;
            if (phase != EngineLoop.Phase.Update)
                return false;
            var other = w as Coroutine;
            if (other != null)
                return other.m_Done;
            if (Time.frameCount <= m_YieldFrame)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= m_ResumeAt;
            var op = w as AsyncOperation;
            return op == null || op.isDone;
        }
    }
}
