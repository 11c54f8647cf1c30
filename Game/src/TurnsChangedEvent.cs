/// <summary>
/// Количество оставшихся ходов изменилось.
/// </summary>
public class TurnsChangedEvent : GameEvent
{
    /// <summary>
    /// Set once by the constructor; listeners registered for TurnsChangedEvent read it when
    /// Events.Raise delivers the event.
    /// </summary>
    public int Turns;

	/// <summary>
	/// Публичный конструктор события.
	/// </summary>
	/// <param name="turns">Оставшиеся ходы.</param>
    public TurnsChangedEvent(int turns)
    {
        Turns = turns;
    }
}
