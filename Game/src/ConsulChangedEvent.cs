/// <summary>
/// Консул изменилась.
/// </summary>
public class ConsulChangedEvent : GameEvent
{
    public int Left;
    
    /// <summary>
    /// Stores the given value in Left for listeners of this event.
    /// </summary>
    public ConsulChangedEvent(int left)
    {
        Left = left;
    }
}
