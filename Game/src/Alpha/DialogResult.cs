/*
 * How a dialog was answered, and the handler that hears it.
 */
namespace Alpha
{
	public enum DialogResult
	{
		Positive,
		Negative,
		Cancel
	}

	public delegate void DialogHandler(DialogResult result);
}
