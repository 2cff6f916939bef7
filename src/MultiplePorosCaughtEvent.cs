/// <summary>
/// One grab catches more than one poro.
/// </summary>
public class MultiplePorosCaughtEvent : IEvent
{
}
