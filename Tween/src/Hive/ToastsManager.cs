using JetBrains.Annotations;
using UnityEngine;

namespace Hive
{
    /// <summary>
    ///     Toasts manager class
    /// </summary>
    namespace NativeToasts
    {
        /// <summary>
        ///     A class to controlling native toasts
        /// </summary>
        public abstract class ToastsManager
        {
            /// <summary>
            ///     The instance
            /// </summary>
            private static ToastsManager _instance;

            /// <summary>
            ///     The instance
            /// </summary>
            private static ToastsManager Instance
            {
                get
                {
                    // Created on first access of Supported or ShowText, with
                    // HiveFoundation.AssertStarted called before construction.
                    if (_instance == null)
                    {
                        HiveFoundation.AssertStarted();
#if UNITY_ANDROID && !UNITY_EDITOR
                        _instance = new ToastsManager_Android();
#else
                        _instance = new ToastsManager_Dummy();
#endif
                    }
                    return _instance;
                }
            }

            /// <summary>
            ///     get if toasts manager is supported on this platform
            /// </summary>
            /// <value>
            ///     <c>true</c> if supported; otherwise, <c>false</c>.
            /// </value>
            public static bool Supported {
                get {
                    // Reading this creates the instance if there is none yet.
                    return Instance.SupportedImpl;
                }
            }

            /// <summary>
            ///     Supporteds the impl.
            /// </summary>
            /// <value>The supported impl.</value>
            protected abstract bool SupportedImpl { get; }


            /// <summary>
            ///     Shows the impl.
            /// </summary>
            /// <param name="text">Text.</param>
            protected abstract void ShowTextImpl(string text);

            /// <summary>
            ///     Shows the text.
            /// </summary>
            /// <param name="text">Text.</param>
            public static void ShowText(string text) {
                Instance.ShowTextImpl(text);
            }
        }

        /// <summary>
        /// Forwards to the Java class through AndroidJavaClass. The class handle is created
        /// together with the manager, so constructing it needs the Android runtime.
        /// </summary>
        internal class ToastsManager_Android : ToastsManager
        {
            /// <summary>
            ///     The class
            /// </summary>
            private readonly AndroidJavaClass _class = new AndroidJavaClass("org.hive.foundation.toasts.ToastsManager");

            /// <inheritdoc />
            protected override bool SupportedImpl { get { return true; } }

            /// <inheritdoc />
            protected override void ShowTextImpl(string text) {
                // The text is passed as the only argument of the static Java method showText.
                _class.CallStatic("showText", new object[] { text });
            }
        }

        internal class ToastsManager_Dummy : ToastsManager
        {
            /// <inheritdoc />
            protected override bool SupportedImpl { get { return false; } }

            ///<inheritdoc />
            protected override void ShowTextImpl(string text) {
            }
        }
    }
}
