/*
 * A button whose background is a nine-sliced sprite stretched to its Size, with a text label.
 */
namespace Alpha
{
	public class KSlicedButton : KButton
	{
		/// <summary>
		/// CollectionPath/NormalSpritePath, by default the plain rectangle of the gameplay atlas.
		/// </summary>
		protected override KSprite CreateBackground()
		{
			KSlicedSprite back = gameObject.AddComponent<KSlicedSprite>();
			back.Load(CollectionPath ?? "Atlases/Gameplay/Gameplay", NormalSpritePath ?? "Rect");
			back.SetBorder(0.5f, 0.5f, 0.5f, 0.5f);
			return back;
		}
	}
}
