/// <summary>
/// A run ends in game over (EndGameBehavior).
/// </summary>
public class GameEndedEvent : IEvent
{
}
