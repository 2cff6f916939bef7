/// <summary>
/// A run begins (GameManager).
/// </summary>
public class GameStartedEvent : IEvent
{
}
