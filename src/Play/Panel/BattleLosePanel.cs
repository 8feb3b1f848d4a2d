/*
 * The lose panel, built from its prefab. Its continue button shows the rewarded video, and
 * continue listeners are called only from the video's reward event, which the panel hears between
 * Show and Close. Quit clicks go straight to the quit listeners. Close takes the panel off layer 2
 * and destroys it.
 */
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using AdMob;
using UI;

namespace Play.Panel {
	/// <summary>
	/// 失败面板: continuing shows the rewarded video, and the run goes on once the video rewards.
	/// </summary>
	public class BattleLosePanel : UIBase {

		/// <summary>
		/// 继续监听
		/// </summary>
		private Action mContinueListener;

		/// <summary>
		/// 退出监听
		/// </summary>
		private Action mQuitListener;

		public BattleLosePanel () : base("ui/battlelosepanel") {
		}

		protected override void Init () {
			base.Init ();
			ResTransform.Find ("BtnContinue").GetComponent<Button> ().onClick.AddListener (OnContinueClick);
			ResTransform.Find ("BtnQuit").GetComponent<Button> ().onClick.AddListener (OnQuitClick);
		}

		private void OnContinueClick () {
			// The click itself calls no continue listener; if the video never rewards, the run
			// does not continue.
			AdRewardVideoView.Show ();
		}

		private void OnAdReward (object sender, Reward reward) {
			if (mContinueListener != null) {
				mContinueListener ();
			}
		}

		private void OnQuitClick () {
			if (mQuitListener != null) {
				mQuitListener ();
			}
		}

		public void AddContinueListener (Action listener) {
			mContinueListener += listener;
		}

		public void RemoveContinueListener (Action listener) {
			mContinueListener -= listener;
		}

		public void AddQuitListener (Action listener) {
			mQuitListener += listener;
		}

		public void RemoveQuitListener (Action listener) {
			mQuitListener -= listener;
		}

		public void Show () {
			// The reward handler is added here and removed in Close, so rewards reach this panel
			// only while it is shown.
			AdRewardVideoView.AdRewardEvent.AddListener (OnAdReward);
			UIManager.Instance.AddUI (this, 2);
		}

		public void Close () {
			AdRewardVideoView.AdRewardEvent.RemoveListener (OnAdReward);
			UIManager.Instance.RemoveUI (this, true);
		}
	}
}
