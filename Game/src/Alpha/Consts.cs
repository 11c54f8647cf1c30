/*
 * Layout constants shared by the widgets and dialogs: depths and the UI layer.
 */
namespace Alpha
{
	public static class Consts
	{
		/// <summary>
		/// Z of background effects, behind everything else.
		/// </summary>
		public const float BackgroundDeph = 10f;

		/// <summary>
		/// Render layer of the interface.
		/// </summary>
		public const int UiLayer = 5;

		/// <summary>
		/// Z offset that puts a dialog's parts in front of its background.
		/// </summary>
		public const float DialogFrontOffset = -1f;
	}
}
