/*
 * Static Supported and Show forward to one shared instance made on first use, which is always the
 * dummy implementation.
 */
namespace Hive.NativeDialogs
{
    /// <summary>
    /// The platform's rate-the-app dialog. Only the dummy exists here, so it reports itself
    /// unsupported.
    /// </summary>
    public abstract class RateDialog
    {
        private static RateDialog _instance;

        private static RateDialog Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Throws before the host has run; _instance then stays null, so a later call
                    // tries again.
                    HiveFoundation.AssertStarted();
                    _instance = new RateDialog_Dummy();
                }
                return _instance;
            }
        }

        public static bool Supported
        {
            get { return Instance.SupportedImpl; }
        }

        public static void Show()
        {
            Instance.ShowImpl();
        }

        protected abstract bool SupportedImpl { get; }

        protected abstract void ShowImpl();
    }
}
