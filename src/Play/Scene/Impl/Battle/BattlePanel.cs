/*
 * Score panel shown during a round. Init finds the Top bar, the score text and the Click hint
 * under the loaded ui/battlepanel resource. SetScore and SetClickTipsEnable change the UI only
 * when the value changes. Show and Close play their animator state only when visibility changes,
 * so repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗面板
	/// </summary>
	public class BattlePanel : UIBase {
						
		static int ACTION_SHOW = Animator.StringToHash ("Base Layer.Show");
		static int ACTION_CLOSE = Animator.StringToHash("Base Layer.Close");
		
		/// <summary>
		/// 动画
		/// </summary>
		private Animator mAnimator;
		
		/// <summary>
		/// 是否显示
		/// </summary>
		private bool mIsShow;
		
		/// <summary>
		/// 积分
		/// </summary>
		private int mScore;
		
		/// <summary>
		/// 积分数
		/// </summary>
		private Text mTxtScore;
		
		/// <summary>
		/// 是否启用点击提示
		/// </summary>
		private bool mEnableClickTips;
		
		// 点击提示
		private GameObject mClickTips;


		public BattlePanel() : base("ui/battlepanel") {
				
		}
		
		protected override void Init() {
			base.Init();
			
			RectTransform topTransform = ResTransform.Find("Top") as RectTransform;
			string deviceName = SystemInfo.deviceModel;
			// On these two device model identifiers, the top bar is anchored at 96% of the screen
			// height instead of its authored anchors.
			if (deviceName.Contains("iPhone10,3") || deviceName.Contains("iPhone10,6")) {
				topTransform.anchorMin = new Vector2(0, 0.96f);
				topTransform.anchorMax = new Vector2(1, 0.96f);
			}

			mAnimator = ResGameObject.GetComponent<Animator>();
			mTxtScore = topTransform.Find("TxtScore").GetComponent<Text>();
			mTxtScore.text = "0";
			
			mClickTips = ResTransform.Find ("Click").gameObject;
			mClickTips.SetActive (false);
		}
		
		/// <summary>
		/// 设置分数
		/// </summary>
		/// <param name="score">Score.</param>
		public void SetScore(int score) {
			// mScore starts at 0, matching the initial "0" text, so SetScore(0) on a new panel
			// changes nothing.
			if (mScore == score) {
				return;
			}
			
			mScore = score;
			mTxtScore.text = mScore.ToString ();
		}
		
		/// <summary>
		/// 设置点击提示是否可用
		/// </summary>
		/// <param name="enable">If set to <c>true</c> click tips enable.</param>
		public void SetClickTipsEnable(bool enable) {
			if (mEnableClickTips == enable) {
				return;
			}
			
			mEnableClickTips = enable;
			mClickTips.SetActive (mEnableClickTips);
		}
		
		public void Show() {
			if (mIsShow) {
				return;
			}
			mIsShow = true;
			// A transition time of 0 switches to the state at once.
			mAnimator.CrossFade (ACTION_SHOW, 0);
		}
		
		public void Close() {
			if (!mIsShow) {
				return;
			}
			mIsShow = false;
			mAnimator.CrossFade (ACTION_CLOSE, 0);
		}
	}
}
