namespace Hive.NativeDialogs
{
    /// <summary>
    /// Rate dialog used on platforms where it is not available
    /// </summary>
    internal class RateDialog_Dummy : NativeDialogs.RateDialog
    {
        public RateDialog_Dummy() {
        }
        /// <summary>
        /// The supported impl
        /// </summary>
        protected override bool SupportedImpl {
            get {
                // Always false: this platform has no rate dialog, and ShowImpl does nothing.
                return false;
            }
        }
        /// <summary>
        /// Shows the impl
        /// </summary>
        protected override void ShowImpl() {
        }
    }
}
