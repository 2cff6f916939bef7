// A plain stand-in for the Unity engine: yield instructions and the Coroutine handle.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine holds a routine's wait state; the yield types only carry data.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingOn;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

}
