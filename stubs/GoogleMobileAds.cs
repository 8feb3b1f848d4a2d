// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): no ad service is reached.
// Each call is logged with its unit id and what its request carried, and answered at once: a
// load answers loaded, or failed where the unit id is empty; Show opens and closes the ad (a
// rewarded video starts and rewards between), after which it is no longer loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api.Mediation;
using UnityEngine;

namespace GoogleMobileAds.Api.Mediation
{
    public class MediationExtras
    {
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            // Only logs; the plugin starts the Mobile Ads SDK with this app id.
            Debug.Log("MobileAds.Initialize " + appId);
        }
    }

    public enum Gender { Unknown, Male, Female }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    // Nothing is drawn, so a size is only a name for the call.
    public class AdSize
    {
        public AdSize(int width, int height)
        {
        }

        public static AdSize SmartBanner { get { return new AdSize(-1, -1); } }
    }

    public class AdRequest
    {
        private List<string> mTestDevices = new List<string>();
        private List<string> mKeywords = new List<string>();
        private Gender? mGender;
        private DateTime? mBirthday;
        private bool? mTagForChildDirectedTreatment;
        private Dictionary<string, string> mExtras = new Dictionary<string, string>();
        private List<MediationExtras> mMediationExtras = new List<MediationExtras>();

        public override string ToString()
        {
            return "test devices [" + string.Join(", ", mTestDevices) + "], keywords [" + string.Join(", ", mKeywords)
                + "], gender " + mGender + ", birthday " + mBirthday?.ToString("yyyy-MM-dd")
                + ", child-directed " + mTagForChildDirectedTreatment
                + ", extras [" + string.Join(", ", mExtras.Select(e => e.Key + "=" + e.Value))
                + "], mediation extras " + mMediationExtras.Count;
        }

        public class Builder
        {
            private AdRequest mRequest = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                mRequest.mTestDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                mRequest.mKeywords.Add(keyword);
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                mRequest.mGender = gender;
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                mRequest.mBirthday = birthday;
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                mRequest.mTagForChildDirectedTreatment = tagForChildDirectedTreatment;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                mRequest.mExtras.Add(key, value);
                return this;
            }

            public Builder AddMediationExtras(MediationExtras extras)
            {
                mRequest.mMediationExtras.Add(extras);
                return this;
            }

            public AdRequest Build()
            {
                return mRequest;
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>
    /// What the plugin's ad objects share: a unit id, loading, showing and the five events.
    /// </summary>
    public abstract class AdBase
    {
        protected string mAdUnitId;
        private bool mLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable 67 // raised when the user leaves through an ad, which no one does here
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 67

        public void LoadAd(AdRequest request)
        {
            // In the plugin, these events come later, after a network request, not before LoadAd
            // returns.
            mLoaded = !string.IsNullOrEmpty(mAdUnitId);
            Debug.Log(GetType().Name + " " + mAdUnitId + (mLoaded ? " loaded" : " failed to load") + ", request: " + request);
            if (mLoaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
            }
        }

        public bool IsLoaded()
        {
            return mLoaded;
        }

        public void Show()
        {
            if (!mLoaded)
            {
                return;
            }
            // The plugin's Show returns while the ad is on screen and raises OnAdClosed only when
            // the user closes it.
            mLoaded = false;
            Debug.Log(GetType().Name + " " + mAdUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Play();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Play()
        {
        }

        public void Destroy()
        {
            // Only clears the loaded flag; the plugin's Destroy frees the native ad.
            mLoaded = false;
            Debug.Log(GetType().Name + " " + mAdUnitId + " destroyed");
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
        }
    }

    public class NativeExpressAdView : AdBase
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
            mAdUnitId = adUnitId;
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        private static RewardBasedVideoAd mInstance;

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new RewardBasedVideoAd();
                }
                return mInstance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            mAdUnitId = adUnitId;
            LoadAd(request);
        }

        protected override void Play()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The plugin raises OnAdRewarded only after the user has watched the video.
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
