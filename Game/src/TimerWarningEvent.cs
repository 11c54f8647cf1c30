/// <summary>
/// Осталось мало времени.
/// </summary>
public class TimerWarningEvent : GameEvent
{
    public int SecondsLeft;

    /// <summary>
    /// Stores the remaining seconds so listeners receive them with the event.
    /// </summary>
    public TimerWarningEvent(int secondsLeft)
    {
        SecondsLeft = secondsLeft;
    }
}
