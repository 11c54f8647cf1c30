// Stand-in for the Facebook module: AddFacebook only says it started, with its settings; nothing
// is sent anywhere.
using System;
using UnityEngine;

namespace Hive.Facebook
{
    public class FacebookExtension
    {
        public Vector2 DefaultUserPictureSize { get; set; }
        public int LeadersTableSize { get; set; }
    }

    public static class FacebookHostExtensions
    {
        public static HiveHostBuilder AddFacebook(this HiveHostBuilder host, Action<FacebookExtension> configure)
        {
            return host.AddExtension(() =>
            {
                FacebookExtension settings = new FacebookExtension();
                if (configure != null)
                    configure(settings);
                Debug.Log("Facebook: started (picture " + settings.DefaultUserPictureSize.x + "x" + settings.DefaultUserPictureSize.y
                          + ", leaders table " + settings.LeadersTableSize + ")");
            });
        }
    }
}
