/*
 * A button drawn as one sprite (an icon or a flag), without a text label; its size is the
 * sprite's.
 */
namespace Alpha
{
	public class KSpriteButton : KButton
	{
		protected override KSprite CreateBackground()
		{
			KSprite sprite = gameObject.AddComponent<KSprite>();
			sprite.Load(CollectionPath, NormalSpritePath);
			return sprite;
		}
	}
}
