/*
 * Shows one native express ad at a time in a static slot. Init stores the unit id, size and
 * position, and each Show builds a new NativeExpressAdView from them, wires its callbacks to this
 * class's events and loads a request. Show and Hide both destroy the previous view first, so mView
 * holds at most one live view. Callers subscribe through the lazily created event properties, and
 * the view's callbacks reach only events that have been created by reading those properties.
 */
using GoogleMobileAds.Api;
using System;

namespace AdMob
{
    public class AdNativeExpressView
    {
        /// <summary>
        /// Set by Init and read by every later Show. Show does not check them, so Init has to run
        /// first to get the intended unit, size and position.
        /// </summary>
        private static string mAdUnitId;
        private static AdSize mAdSize;
        private static AdPosition mPosition;

        /// <summary>
        /// The current view, or null before the first Show and after Hide.
        /// </summary>
        private static NativeExpressAdView mView;

        #region Events

        /// <summary>
        /// These backing fields stay null until the matching property is read. The forwarding
        /// lambdas test for null, so a callback that arrives before anyone has read the property is
        /// dropped.
        /// </summary>
        private static AdEvent<EventArgs> mAdLoadedEvent;
        private static AdEvent<AdFailedToLoadEventArgs> mAdLoadFailEvent;
        private static AdEvent<EventArgs> mAdOpenEvent;
        private static AdEvent<EventArgs> mAdCloseEvent;
        private static AdEvent<EventArgs> mAdLeavingApplicationEvent;

        #endregion

        public static void Init(string adUnitId, AdSize size, AdPosition position)
        {
            mAdUnitId = adUnitId;
            mAdSize = size;
            mPosition = position;
        }

        public static void Show()
        {
            // Uses the default request from AdRequestBuilder.Build.
            Show(AdRequestBuilder.Build());
        }

        public static void Show(AdRequest adRequest)
        {
            // Destroying the old view before replacing it keeps a repeated Show from leaving an
            // earlier ad on screen.
            if (mView != null)
            {
                mView.Destroy();
            }

            mView = new NativeExpressAdView(mAdUnitId, mAdSize, mPosition);
            // Each lambda reads the static event field when the callback fires, not when it is
            // attached, so a listener subscribed after Show still receives later callbacks.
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

        /// <summary>
        /// A second Hide does nothing, because mView is cleared after Destroy.
        /// </summary>
        public static void Hide()
        {
            if (mView != null)
            {
                mView.Destroy();
                mView = null;
            }
        }

        #region Events

        /// <summary>
        /// Created on first read and then reused, so every caller adds listeners to the same
        /// object.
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

        #endregion
    }
}
