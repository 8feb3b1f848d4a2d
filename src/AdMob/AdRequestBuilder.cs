/*
 * Collects ad request settings in static fields and turns them into AdRequest objects. The Add and
 * Set methods accumulate test devices, keywords, extras, targeting and mediation extras for the
 * whole process, and nothing removes them. Execute copies the shared settings onto a builder.
 * Build returns a request with only those settings, and BuildRewardVideo also appends the
 * reward-only mediation extras.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation;

namespace AdMob
{
    /// <summary>
    /// Admob Request builder
    /// </summary>
    public class AdRequestBuilder
    {
        private static List<string> mTestDevicies = new List<string>();
        private static List<string> mKeywords = new List<string>();
        private static Dictionary<string, string> mExtras = new Dictionary<string, string>();
        private static List<MediationExtras> mMediationExtras = new List<MediationExtras>();
        /// <summary>
        /// Used only by BuildRewardVideo, never by Build or Execute.
        /// </summary>
        private static List<MediationExtras> mRewardMediationExtras = new List<MediationExtras>();
        /// <summary>
        /// Nullable so that Execute can tell a never-set value from a set one and leave unset
        /// targeting off the request.
        /// </summary>
        private static DateTime? mBirthday = null;
        private static Gender? mGender = null;
        private static bool? mTagForChildDirectedTreatment;

        public static void AddTestDevice(string device)
        {
            // Duplicates are kept, so adding the same device twice passes it to the builder twice.
            mTestDevicies.Add(device);
        }

        public static void AddKeyWord(string keyword)
        {
            mKeywords.Add(keyword);
        }

        public static void SetBirthday(DateTime birthday)
        {
            // Each call replaces the previous value; the same holds for SetGender and
            // TagForChildDirectedTreatment.
            mBirthday = birthday;
        }

        public static void SetGender(Gender gender)
        {
            mGender = gender;
        }

        public static void AddMediationExtras(MediationExtras extras)
        {
            mMediationExtras.Add(extras);
        }

        public static void AddRewardMediationExtras(MediationExtras extras)
        {
            mRewardMediationExtras.Add(extras);
        }

        public static void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
        {
            mTagForChildDirectedTreatment = tagForChildDirectedTreatment;
        }

        public static void AddExtra(string key, string value)
        {
            // Dictionary.Add throws ArgumentException when the key is already present, so each
            // extra key can be added only once.
            mExtras.Add(key, value);
        }
        
        /// <summary>
        /// Settings are read at call time, so changes made after a request is built only affect
        /// later requests.
        /// </summary>
        public static void Execute(AdRequest.Builder builder)
        {
            if (mTestDevicies.Count > 0)
            {
                for (int i = 0; i < mTestDevicies.Count; i++)
                {
                    builder.AddTestDevice(mTestDevicies[i]);
                }
            }

            if (mKeywords.Count > 0)
            {
                for (int i = 0; i < mKeywords.Count; i++)
                {
                    builder.AddKeyword(mKeywords[i]);
                }
            }

            if (mGender != null)
            {
                builder.SetGender(mGender.Value);
            }

            if (mBirthday != null)
            {
                builder.SetBirthday(mBirthday.Value);
            }

            if (mTagForChildDirectedTreatment != null)
            {
                builder.TagForChildDirectedTreatment(mTagForChildDirectedTreatment.Value);
            }

            if (mExtras.Count > 0)
            {
                foreach (var extra in mExtras)
                {
                    builder.AddExtra(extra.Key, extra.Value);
                }
            }

            // These general mediation extras go on every request, including reward video ones.
            if (mMediationExtras.Count > 0)
            {
                for (int i = 0; i < mMediationExtras.Count; i++)
                {
                    builder.AddMediationExtras(mMediationExtras[i]);
                }
            }
        }
        

        /// <summary>
        /// 构建RewardVideoView,涵盖RewardMediationExtra
        /// </summary>
        public static AdRequest BuildRewardVideo()
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            Execute(builder);
            
            // Reward mediation extras are appended after the shared ones from Execute, so a reward
            // request carries both lists.
            if (mRewardMediationExtras.Count > 0)
            {
                for (int i = 0; i < mRewardMediationExtras.Count; i++)
                {
                    builder.AddMediationExtras(mRewardMediationExtras[i]);
                }
            }

            return builder.Build();
        }

        /// <summary>
        /// 一般广告
        /// </summary>
        public static AdRequest Build()
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            Execute(builder);
            return builder.Build();
        }
    }
}
