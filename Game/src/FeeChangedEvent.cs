/// <summary>
/// Взнос изменился.
/// </summary>
public class FeeChangedEvent : GameEvent
{
    public int Fee;

    /// <summary>
    /// Stores the new fee so listeners receive it with the event.
    /// </summary>
    public FeeChangedEvent(int fee)
    {
        Fee = fee;
    }
}
