/// <summary>
/// An angel poro is caught.
/// </summary>
public class AngelPoroCaughtEvent : IEvent
{
}
