/*
 * The text alignments a KText can take.
 */
namespace Alpha
{
	public static class TextLabel
	{
		public enum VerticalAlignment
		{
			Top,
			Center,
			Bottom
		}

		public enum HorizontalAlignment
		{
			Left,
			Center,
			Right
		}
	}
}
