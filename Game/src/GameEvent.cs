/// <summary>
/// Предок событий. Сам прекрасно может выступать в качестве сигнала.
/// </summary>
public class GameEvent
{
}
