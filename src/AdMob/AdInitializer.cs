/*
 * Passes the app id to MobileAds.Initialize to start the SDK.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace AdMob
{
    public class AdInitializer
    {
        public static void Init(string appId)
        {
            MobileAds.Initialize(appId);   
        }
    }
}
