// A plain stand-in for the Unity engine: runs coroutines, Invoke calls and the engine's own
// one-frame-later callbacks. Internal; StandIn.Step drives it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public int frame;
        }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        static bool inEndOfFrame;

        internal static void Reset()
        {
            coroutines.Clear();
            invocations.Clear();
            later.Clear();
            inEndOfFrame = false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); moved = false; }
            if (co.done) return;
            if (!moved)
            {
                Finish(co);
                // A coroutine waiting on this one goes on at once, in the same frame.
                foreach (Coroutine parent in coroutines.ToArray())
                    if (!parent.done && parent.waitingOn == co && Time.frameCount >= parent.resumeFrame) Advance(parent);
                return;
            }
            object current = co.routine.Current;
            co.waitingOn = null;
            co.endOfFrame = false;
            co.resumeTime = 0f;
            co.resumeFrame = Time.frameCount + 1;
            if (current is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
            else if (current is WaitForEndOfFrame) { co.endOfFrame = true; co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
            else if (current is IEnumerator nested) co.waitingOn = Start(co.owner, nested);
            else if (current is Coroutine || current is WWW || current is AsyncOperation) co.waitingOn = current;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.endOfFrame != endOfFrame || Time.frameCount < co.resumeFrame) return false;
            if (co.waitingOn is Coroutine c) return c.done;
            if (co.waitingOn is WWW w) return w.isDone;
            if (co.waitingOn is AsyncOperation a) return a.isDone;
            return Time.time >= co.resumeTime;
        }

        // The coroutines that wait on null, time, WWW, AsyncOperation or another coroutine; due Invokes;
        // the engine's own callbacks.
        internal static void RunFrame()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co, false)) Advance(co);
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv)) continue;
                if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
                if (inv.frame >= Time.frameCount || Time.time < inv.due) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else invocations.Remove(inv);
                Engine.Call(inv.owner, inv.method, null);
            }
            foreach (KeyValuePair<int, Action> item in later.ToArray())
            {
                if (item.Key > Time.frameCount) continue;
                later.Remove(item);
                item.Value();
            }
        }

        internal static void RunEndOfFrame()
        {
            inEndOfFrame = true;
            try
            {
                foreach (Coroutine co in coroutines.ToArray())
                    if (!co.done && Ready(co, true)) Advance(co);
            }
            finally { inEndOfFrame = false; }
        }

        // Waits (in real time, at most the frame's length) for requests the coroutines are waiting on.
        internal static void WaitForRequests(float seconds)
        {
            // Blocks the host for up to the given real seconds on the first unfinished WWW it
            // finds, while Unity never holds a frame back for a pending request.
            foreach (Coroutine co in coroutines)
                if (co.waitingOn is WWW w && !w.isDone) { w.Wait(seconds); return; }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine handle)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && (co == handle || (routine != null && co.routine == routine))) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner) Finish(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // Drops what a destroyed component had pending.
        internal static void Forget(Component c)
        {
            invocations.RemoveAll(i => i.owner == (object)c);
        }

        internal static void NextFrame(Action action) { later.Add(new KeyValuePair<int, Action>(Time.frameCount + 1, action)); }
    }
}
