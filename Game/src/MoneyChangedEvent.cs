/// <summary>
/// Денежный эквивалент игрока изменился.
/// </summary>
public class MoneyChangedEvent : GameEvent
{
    public int Money;

    /// <summary>
    /// Stores the new money value so listeners receive it with the event.
    /// </summary>
    public MoneyChangedEvent(int money)
    {
        Money = money;
    }
}
