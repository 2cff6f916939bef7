/// <summary>
/// The player punches a barrier.
/// </summary>
public class PlayerPunchedBarrierEvent : IEvent
{
}
