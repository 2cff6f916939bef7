/// <summary>
/// A ghost poro is caught while in ghost form.
/// </summary>
public class GhostPoroCaughtInGhostFormEvent : IEvent
{
}
