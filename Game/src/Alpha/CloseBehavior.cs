/*
 * What AnimateOut does with a dialog once it has animated out.
 */
namespace Alpha
{
	public enum CloseBehavior
	{
		/// <summary>
		/// The dialog is closed for good and destroyed.
		/// </summary>
		Destroy,
		/// <summary>
		/// The dialog is only hidden and can come back with AnimateIn.
		/// </summary>
		TemoraryHide
	}
}
