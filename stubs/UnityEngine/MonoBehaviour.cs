// A plain stand-in for the Unity engine: MonoBehaviour, the base of scripts (coroutines, Invoke, print).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object routine = Engine.Call(this, methodName, value, true);
            return StartCoroutine((IEnumerator)routine);
        }

        public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
