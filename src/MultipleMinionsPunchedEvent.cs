/// <summary>
/// More than one minion is punched at once.
/// </summary>
public class MultipleMinionsPunchedEvent : IEvent
{
}
