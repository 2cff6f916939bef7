using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The per-frame dispatcher and the event queue that every job's scripts run on.</summary>
    public class CoreRulesTests
    {
        [Fact]
        public void SoftPauseScriptRunsPhasesInOrderAndSwitchesToPauseHandlers()
        {
            StandIn.Reset();
            // softPaused is static and decides which set of phases the next Step dispatches, so it
            // is set before the first frame.
            SoftPauseScript.softPaused = false;
            new GameObject("_UniversalManagers").AddComponent<SoftPauseScript>();
            var calls = new List<string>();
            // Registered in reverse of the expected dispatch order, so the asserted order comes
            // from the dispatcher and not from registration.
            Enums.UpdateType[] registered = {
                Enums.UpdateType.FinalSoftPause, Enums.UpdateType.FinalSoftUpdate, Enums.UpdateType.LateSoftPause,
                Enums.UpdateType.LateSoftUpdate, Enums.UpdateType.SoftPause, Enums.UpdateType.SoftUpdate,
                Enums.UpdateType.FixedSoftUpdate, Enums.UpdateType.EarlySoftPause, Enums.UpdateType.EarlySoftUpdate,
                Enums.UpdateType.InitialSoftUpdate };
            foreach (Enums.UpdateType type in registered)
            {
                // foreach gives each iteration its own type variable, so each lambda records its
                // own phase name.
                SoftPauseScript.instance.AddToHandler(type, dispatcher => calls.Add(type.ToString()));
            }
            // A handler that takes itself off mid-dispatch: the one after it still runs.
            SoftPauseScript.EventHandler once = null;
            // once starts as null so that the lambda can refer to itself when it removes itself.
            once = dispatcher => { calls.Add("once"); SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, once); };
            SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, once);
            SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, dispatcher => calls.Add("after once"));

            StandIn.Step();
            // With softPaused false no pause phase runs; "once" and "after once" sit inside
            // SoftUpdate in the order they were added.
            Assert.Equal(new[] { "InitialSoftUpdate", "EarlySoftUpdate", "FixedSoftUpdate", "SoftUpdate", "once", "after once",
                "LateSoftUpdate", "FinalSoftUpdate" }, calls);

            calls.Clear();
            SoftPauseScript.softPaused = true;
            StandIn.Step();
            // Paused, only the four pause phases run; Initial and Fixed have no pause counterpart
            // in this list.
            Assert.Equal(new[] { "EarlySoftPause", "SoftPause", "LateSoftPause", "FinalSoftPause" }, calls);

            calls.Clear();
            SoftPauseScript.softPaused = false;
            StandIn.Step();
            // "once" is missing because it removed itself on the first frame, while "after once"
            // stays registered.
            Assert.Equal(new[] { "InitialSoftUpdate", "EarlySoftUpdate", "FixedSoftUpdate", "SoftUpdate", "after once",
                "LateSoftUpdate", "FinalSoftUpdate" }, calls);
        }

        /// <summary>
        /// HandleEvent records nothing; only OnGold, the method handed in as the delegate, adds the
        /// event's poroID.
        /// </summary>
        private class Listener : IEventListener
        {
            public List<int> received = new List<int>();
            public bool HandleEvent(IEvent evt) { return true; }
            public bool OnGold(IEvent e) { received.Add(((PirateGoldCollectedEvent)e).poroID); return true; }
        }

        [Fact]
        public void EventManagerDeliversAQueuedEventOnceOnItsNextUpdate()
        {
            StandIn.Reset();
            new GameObject("_UniversalManagers").AddComponent<EventManager>();
            var listener = new Listener();
            EventManager.instance.AddListener(listener, "PirateGoldCollectedEvent", new DelegateEventHandler(listener.OnGold));

            // Queued, not sent: received stays empty until the next Step.
            EventManager.instance.QueueEvent(new PirateGoldCollectedEvent(4));
            Assert.Empty(listener.received);
            StandIn.Step();
            Assert.Equal(new[] { 4 }, listener.received);
            // A second frame must not deliver the same event again.
            StandIn.Step();
            Assert.Equal(new[] { 4 }, listener.received);

            // Detaching uses a new wrapper around the same method; the test expects that to remove
            // the listener, so event 5 is never received.
            EventManager.instance.DetachListener(listener, "PirateGoldCollectedEvent", new DelegateEventHandler(listener.OnGold));
            EventManager.instance.QueueEvent(new PirateGoldCollectedEvent(5));
            StandIn.Step();
            Assert.Equal(new[] { 4 }, listener.received);
        }
    }
}
