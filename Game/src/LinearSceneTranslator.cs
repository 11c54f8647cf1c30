/*
 * A scene switch that slides the old scene out and the new one in, in one direction.
 */
public class LinearSceneTranslator
{
	public enum Type
	{
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// The way the scenes slide.
	/// </summary>
	public readonly Type Direction;

	public LinearSceneTranslator(Type direction)
	{
		Direction = direction;
	}
}
