// Plain stand-in for the Unity engine that lets the project's code run: yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_LastFrame;
        internal double m_ResumeAt = double.NegativeInfinity;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation() { }
        /// <summary>
        /// Always true in this stub, whereas Unity's AsyncOperation.isDone stays false until the
        /// operation finishes.
        /// </summary>
        public bool isDone => true;
    }
}
