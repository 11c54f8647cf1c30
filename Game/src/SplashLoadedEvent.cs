/// <summary>
/// Заставка загрузилась.
/// </summary>
public class SplashLoadedEvent : GameEvent
{

}
