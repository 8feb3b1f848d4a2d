/*
 * Keeps one interstitial ad preloaded in static state so that Show can display it at once. Init
 * stores the unit id and immediately requests an ad. Request destroys any previous InterstitialAd,
 * creates a new one, wires its five SDK events to the matching AdEvent fields and loads it. After
 * a load failure a retry is scheduled, and after the ad is closed a new one is requested, so the
 * cycle continues without callers asking for it.
 */
using System;
using Common.Manager;
using GoogleMobileAds.Api;

namespace AdMob
{
    /// <summary>
    /// 插页广告
    /// </summary>
    public class AdInterstitialView
    {
        /// <summary>
        /// Set by Init; Request reads it each time it builds an ad, so Init must come first.
        /// </summary>
        private static string mAdUnitId;
        private static InterstitialAd mInterstitialAd;
        private static AdEvent<EventArgs> mAdLoadedEvent;
        private static AdEvent<AdFailedToLoadEventArgs> mAdLoadFailEvent;
        private static AdEvent<EventArgs> mAdOpenEvent;
        private static AdEvent<EventArgs> mAdCloseEvent;
        private static AdEvent<EventArgs> mAdLeavingApplicationEvent;

        public static void Init(string adUnitId)
        {
            mAdUnitId = adUnitId;
            Request();
        }

        /// <summary>
        /// True only when an ad object exists and the SDK reports it loaded; false before Init or
        /// while a request is still pending.
        /// </summary>
        public static bool IsAdResourcesInited
        {
            get
            {
                if (mInterstitialAd != null)
                {
                    return mInterstitialAd.IsLoaded();
                }

                return false;
            }
        }

        private static void Request()
        {
            Request(AdRequestBuilder.Build());
        }

        private static void Request(AdRequest adRequest)
        {
            // The previous ad is destroyed before the field is overwritten, since the reference to
            // it is lost afterwards.
            if (mInterstitialAd != null)
            {
                mInterstitialAd.Destroy();
            }

            mInterstitialAd = new InterstitialAd(mAdUnitId);
            mInterstitialAd.OnAdLoaded += (sender, args) =>
            {
                if (mAdLoadedEvent != null)
                {
                    mAdLoadedEvent.Invoke(sender, args);
                }
            };
            mInterstitialAd.OnAdFailedToLoad += (sender, args) =>
            {
                // Retries through CoroutineManager after a delay of 15 with a freshly built
                // request; this repeats on every failure, so a unit id that never loads keeps
                // retrying.
                CoroutineManager.Instance.SetTimeOut(15, () =>
                {
                    Request();
                });

                if (mAdLoadFailEvent != null)
                {
                    mAdLoadFailEvent.Invoke(sender, args);
                }
            };
            mInterstitialAd.OnAdOpening += (sender, args) =>
            {
                if (mAdOpenEvent != null)
                {
                    mAdOpenEvent.Invoke(sender, args);
                }
            };
            mInterstitialAd.OnAdClosed += (sender, args) =>
            {
                // An interstitial is shown once, so a replacement is requested on close, before
                // listeners hear of the close.
                Request();

                if (mAdCloseEvent != null)
                {
                    mAdCloseEvent.Invoke(sender, args);
                }
            };
            mInterstitialAd.OnAdLeavingApplication += (sender, args) =>
            {
                if (mAdLeavingApplicationEvent != null)
                {
                    mAdLeavingApplicationEvent.Invoke(sender, args);
                }
            };
            
            mInterstitialAd.LoadAd(adRequest);
        }

        public static void Show()
        {
            // Does nothing when no ad is loaded yet; callers can check IsAdResourcesInited first
            // to learn whether Show will display anything.
            if (mInterstitialAd != null && mInterstitialAd.IsLoaded())
            {
                mInterstitialAd.Show();
            }
        }

        /// <summary>
        /// Created on first read; events that fire before any property is read are not forwarded.
        /// </summary>
        public static AdEvent<EventArgs> AdLoadedEvent
        {
            get
            {
                if (mAdLoadedEvent == null)
                {
                    mAdLoadedEvent = new AdEvent<EventArgs>();
                }
                return mAdLoadedEvent;
            }
        }

        public static AdEvent<AdFailedToLoadEventArgs> AdLoadFailEvent
        {
            get
            {
                if (mAdLoadFailEvent == null)
                {
                    mAdLoadFailEvent = new AdEvent<AdFailedToLoadEventArgs>();
                }
                return mAdLoadFailEvent;
            }
        }

        public static AdEvent<EventArgs> AdOpenEvent
        {
            get
            {
                if (mAdOpenEvent == null)
                {
                    mAdOpenEvent = new AdEvent<EventArgs>();
                }
                return mAdOpenEvent;
            }
        }

        public static AdEvent<EventArgs> AdCloseEvent
        {
            get
            {
                if (mAdCloseEvent == null)
                {
                    mAdCloseEvent = new AdEvent<EventArgs>();
                }
                return mAdCloseEvent;
            }
        }

        public static AdEvent<EventArgs> AdLeavingApplicationEvent
        {
            get
            {
                if (mAdLeavingApplicationEvent == null)
                {
                    mAdLeavingApplicationEvent = new AdEvent<EventArgs>();
                }
                return mAdLeavingApplicationEvent;
            }
        }
    }
}
