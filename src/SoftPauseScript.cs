using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The per-frame dispatcher on the universal managers. Each frame it calls the handlers registered
/// for each Enums.UpdateType in the enum's order: the SoftUpdate phases while not soft-paused, the
/// SoftPause phases while soft-paused. Adding a handler twice makes it run twice; removing takes
/// one off. A handler removed during dispatch is not called afterwards; one added during dispatch
/// first runs the next frame.
/// </summary>
public class SoftPauseScript : MonoBehaviour
{
	public delegate void EventHandler(GameObject dispatcher);

	private static SoftPauseScript mInstance;
	public static SoftPauseScript instance { get { return mInstance; } }

	/// <summary>
	/// Read once at the start of each frame's dispatch.
	/// </summary>
	public static bool softPaused;

	/// <summary>
	/// Called once after this frame's updates, then cleared.
	/// </summary>
	public event EventHandler EndOfFrameEvent;

	private List<EventHandler>[] handlers;
	// Per phase: the index being called and the end of the handlers present when dispatch began.
	private int[] dispatchIndex;
	private int[] dispatchEnd;

	private static readonly Enums.UpdateType[] updatePhases = {
		Enums.UpdateType.InitialSoftUpdate,
		Enums.UpdateType.EarlySoftUpdate,
		Enums.UpdateType.FixedSoftUpdate,
		Enums.UpdateType.SoftUpdate,
		Enums.UpdateType.LateSoftUpdate,
		Enums.UpdateType.FinalSoftUpdate
	};

	private static readonly Enums.UpdateType[] pausePhases = {
		Enums.UpdateType.EarlySoftPause,
		Enums.UpdateType.SoftPause,
		Enums.UpdateType.LateSoftPause,
		Enums.UpdateType.FinalSoftPause
	};

	private void Awake()
	{
		mInstance = this;

		int count = System.Enum.GetValues(typeof(Enums.UpdateType)).Length;
		handlers = new List<EventHandler>[count];
		dispatchIndex = new int[count];
		dispatchEnd = new int[count];
		for (int i = 0; i < count; i++)
		{
			handlers[i] = new List<EventHandler>();
		}
	}

	public void AddToHandler(Enums.UpdateType type, EventHandler handler)
	{
		handlers[(int)type].Add(handler);
	}

	public void RemoveFromHandler(Enums.UpdateType type, EventHandler handler)
	{
		int t = (int)type;
		int i = handlers[t].LastIndexOf(handler);
		if (i < 0)
		{
			return;
		}
		handlers[t].RemoveAt(i);

		// Keep a running dispatch of this phase on the handler after the one it was calling.
		if (i < dispatchEnd[t])
		{
			dispatchEnd[t]--;
			if (i <= dispatchIndex[t])
			{
				dispatchIndex[t]--;
			}
		}
	}

	private void Update()
	{
		Enums.UpdateType[] phases = softPaused ? pausePhases : updatePhases;
		for (int p = 0; p < phases.Length; p++)
		{
			Dispatch((int)phases[p]);
		}
	}

	private void LateUpdate()
	{
		EventHandler endOfFrame = EndOfFrameEvent;
		EndOfFrameEvent = null;
		if (endOfFrame != null)
		{
			endOfFrame(gameObject);
		}
	}

	private void Dispatch(int t)
	{
		List<EventHandler> list = handlers[t];
		dispatchEnd[t] = list.Count;
		for (dispatchIndex[t] = 0; dispatchIndex[t] < dispatchEnd[t]; dispatchIndex[t]++)
		{
			list[dispatchIndex[t]](gameObject);
		}
		dispatchEnd[t] = 0;
	}
}
