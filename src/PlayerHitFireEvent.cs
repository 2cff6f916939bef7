/// <summary>
/// The player grabs into fire.
/// </summary>
public class PlayerHitFireEvent : IEvent
{
}
