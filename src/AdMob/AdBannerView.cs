/*
 * Shows one banner ad at a time through the Google Mobile Ads BannerView, with all state held in
 * static fields. Init stores the unit id, size and position. Show builds a new BannerView from
 * them, forwards its five SDK events to the matching AdEvent fields and loads a request. Hide
 * destroys the current view. Init must run before Show, because Show reads the stored settings
 * when it constructs the view.
 */
using System;
using GoogleMobileAds.Api;

namespace AdMob
{
    /// <summary>
    /// 横幅广告
    /// </summary> 
    public class AdBannerView
    {
        private static string mAdUnitId;
        private static AdSize mAdSize;
        private static AdPosition mPosition;
        /// <summary>
        /// The live banner, or null before the first Show and after Hide.
        /// </summary>
        private static BannerView mView;

        /// <summary>
        /// Listener events stay null until their property getter is first read, and the forwarding
        /// handlers skip null ones, so SDK events raised before anyone reads a property are
        /// dropped.
        /// </summary>
        private static AdEvent<EventArgs> mAdLoadedEvent;
        private static AdEvent<AdFailedToLoadEventArgs> mAdLoadFailEvent;
        private static AdEvent<EventArgs> mAdOpenEvent;
        private static AdEvent<EventArgs> mAdCloseEvent;
        private static AdEvent<EventArgs> mAdLeavingApplicationEvent;

        public static void Init(string adUnitId, AdSize size, AdPosition position)
        {
            mAdUnitId = adUnitId;
            mAdSize = size;
            mPosition = position;
        }

        public static void Show()
        {
            // The request is built at call time, so it reflects whatever AdRequestBuilder settings
            // exist at that moment.
            Show(AdRequestBuilder.Build());
        }

        public static void Show(AdRequest adRequest)
        {
            // Each Show replaces any existing banner, so calling Show twice destroys the first
            // view and loads a fresh ad rather than reusing it.
            if (mView != null)
            {
                mView.Destroy();
            }
            
            // Each handler reads its field when it fires, so listeners added to a property after
            // Show still receive later events from this view.
            mView = new BannerView(mAdUnitId, mAdSize, mPosition);
            mView.OnAdLoaded += (sender, args) =>
            {
                if (mAdLoadedEvent != null)
                {
                    mAdLoadedEvent.Invoke(sender, args);
                }
            };
            mView.OnAdFailedToLoad += (sender, args) =>
            {
                if (mAdLoadFailEvent != null)
                {
                    mAdLoadFailEvent.Invoke(sender, args);
                }
            };
            mView.OnAdOpening += (sender, args) =>
            {
                if (mAdOpenEvent != null)
                {
                    mAdOpenEvent.Invoke(sender, args);
                }
            };
            mView.OnAdClosed += (sender, args) =>
            {
                if (mAdCloseEvent != null)
                {
                    mAdCloseEvent.Invoke(sender, args);
                }
            };
            mView.OnAdLeavingApplication += (sender, args) =>
            {
                if (mAdLeavingApplicationEvent != null)
                {
                    mAdLeavingApplicationEvent.Invoke(sender, args);
                }
            };
            
            mView.LoadAd(adRequest);
        }

        public static void Hide()
        {
            if (mView != null)
            {
                // Nulling the field makes a later Hide do nothing and lets Show skip its destroy
                // step.
                mView.Destroy();
                mView = null;
            }
        }

        /// <summary>
        /// Lazily creates the event on first read and returns the same instance afterwards;
        /// listeners added to it receive the sender and event args from the SDK.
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
