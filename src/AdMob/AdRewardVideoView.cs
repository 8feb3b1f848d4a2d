/*
 * Wraps the shared RewardBasedVideoAd instance so the game keeps a rewarded video preloaded and
 * can listen to its lifecycle. Init stores the unit id and attaches logging handlers that forward
 * each callback to lazily created events. It then starts the first load. After a failed load a
 * retry is scheduled, and after the ad closes a new load starts at once, so once Init has run the
 * class keeps requesting until an ad is ready. Show plays the ad only if one is loaded.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace AdMob
{
    public class AdRewardVideoView
    {
        /// <summary>
        /// Set by Init and used by every Request, including the retries and reloads that the
        /// handlers start.
        /// </summary>
        private static string mAdUnitId;

        #region Events

        /// <summary>
        /// Null until the matching property is read. Callbacks that arrive earlier are logged but
        /// not forwarded.
        /// </summary>
        private static AdEvent<EventArgs> mAdLoadedEvent;
        private static AdEvent<AdFailedToLoadEventArgs> mAdLoadFailEvent;
        private static AdEvent<EventArgs> mAdOpenEvent;
        private static AdEvent<EventArgs> mAdStartEvent;
        private static AdEvent<Reward> mAdRewardEvent;
        private static AdEvent<EventArgs> mAdCloseEvent;
        private static AdEvent<EventArgs> mAdLeavingApplicationEvent;

        #endregion

        /// <summary>
        /// True when the shared instance reports a loaded ad, which is the condition Show checks
        /// before playing.
        /// </summary>
        public static bool IsAdResourcesInited
        {
            get
            {
                return RewardBasedVideoAd.Instance.IsLoaded();
            }
        }

        /// <summary>
        /// Handlers are added to the process-wide RewardBasedVideoAd.Instance, so each call to Init
        /// adds another full set, and every callback then runs once per set.
        /// </summary>
        public static void Init(string adUnitId)
        {
            mAdUnitId = adUnitId;

            RewardBasedVideoAd.Instance.OnAdLoaded += (sender, args) =>
            {
                Debug.Log("OnAdLoaded");
                if (mAdLoadedEvent != null)
                {
                    mAdLoadedEvent.Invoke(sender, args);
                }
            };

            RewardBasedVideoAd.Instance.OnAdFailedToLoad += (sender, args) =>
            {
                Debug.Log("OnAdFailedToLoad:" + args.Message);
                // The next Request is scheduled through SetTimeOut(15f, …) before listeners are
                // notified, so the retry is already queued even if a listener throws.
                Common.Manager.CoroutineManager.Instance.SetTimeOut(15f, () =>
                {
                    Request();
                });
                if (mAdLoadFailEvent != null)
                {
                    mAdLoadFailEvent.Invoke(sender, args);
                }
            };

            RewardBasedVideoAd.Instance.OnAdOpening += (sender, args) =>
            {
                Debug.Log("OnAdOpening");
                if (mAdOpenEvent != null)
                {
                    mAdOpenEvent.Invoke(sender, args);
                }
            };

            RewardBasedVideoAd.Instance.OnAdStarted += (sender, args) =>
            {
                Debug.Log("OnAdStarted");
                if (mAdStartEvent != null)
                {
                    mAdStartEvent.Invoke(sender, args);
                }
            };

            RewardBasedVideoAd.Instance.OnAdRewarded += (sender, reward) =>
            {
                Debug.Log("OnAdRewarded");
                // Forwards the Reward object itself in place of event args, which is why this
                // event is typed AdEvent<Reward>.
                if (mAdRewardEvent != null)
                {
                    mAdRewardEvent.Invoke(sender, reward);
                }
            };

            RewardBasedVideoAd.Instance.OnAdClosed += (sender, args) =>
            {
                Debug.Log("OnAdClosed");
                if (mAdCloseEvent != null)
                {
                    mAdCloseEvent.Invoke(sender, args);
                }
                // Requesting after the close listeners run loads the next video, so
                // IsAdResourcesInited becomes true again once that video arrives.
                Request();
            };

            RewardBasedVideoAd.Instance.OnAdLeavingApplication += (sender, args) =>
            {
                Debug.Log("OnAdLeavingApplication");
                if (mAdLeavingApplicationEvent != null)
                {
                    mAdLeavingApplicationEvent.Invoke(sender, args);
                }
            };

            Request();
        }

        private static void Request()
        {
            // BuildRewardVideo supplies the request for every load: the first one, each retry and
            // each reload after a close.
            Request(AdRequestBuilder.BuildRewardVideo());
        }

        private static void Request(AdRequest adRequest)
        {
            RewardBasedVideoAd.Instance.LoadAd(adRequest, mAdUnitId);
        }

        public static void Show()
        {
            Debug.Log("Show");
            // If nothing is loaded yet, the call is ignored and no event fires, so a caller can
            // only tell by checking IsAdResourcesInited beforehand.
            if (RewardBasedVideoAd.Instance.IsLoaded())
            {
                RewardBasedVideoAd.Instance.Show();
            }
        }

        #region Events

        /// <summary>
        /// Lazily created and reused, so all subscribers share one object per callback type.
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

        public static AdEvent<EventArgs> AdStartEvent
        {
            get
            {
                if (mAdStartEvent == null)
                {
                    mAdStartEvent = new AdEvent<EventArgs>();
                }
                return mAdStartEvent;
            }
        }

        public static AdEvent<Reward> AdRewardEvent
        {
            get
            {
                if (mAdRewardEvent == null)
                {
                    mAdRewardEvent = new AdEvent<Reward>();
                }
                return mAdRewardEvent;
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
