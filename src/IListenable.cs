/// <summary>
/// Gives access to an object's EventBroadcaster, generic over the type of its event keys.
/// </summary>
public interface IListenable<TEventKey>
{
    EventBroadcaster<TEventKey> Broadcaster { get; }
}
