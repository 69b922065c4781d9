/// <summary>
/// Broadcaster of events keyed by TEventKey, exposed by IListenable; nothing in the game
/// implements IListenable yet, so it carries no members.
/// </summary>
public class EventBroadcaster<TEventKey>
{
}
