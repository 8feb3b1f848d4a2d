/*
 * Handles the end of a round. Half a second after finish, it shows a revive panel if
 * rewarded-video resources are ready and the model still allows ad revives; otherwise it goes
 * straight to the result. Continuing counts one revive and dispatches revive. Quitting, or having
 * no revive left, leads to OnBattleEnd, which stores a new best score and shows the end panel. The
 * end panel's quit button dispatches pre_start, which takes the game back to the pre-start state.
 */
using UnityEngine;
using Panel = Play.Panel;
using Common.Event;
using Common.Manager;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗结束控制器
	/// </summary>
	public class BattleEndController : BattleController {
		
		private Panel.BattleLosePanel mBattleLosePanel;
		
		private Panel.BattleEndPanel mBattleEndPanel;
		
		public BattleEndController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}

		/// <summary>
		/// 战斗结束
		/// </summary>
		protected override void OnFinish () {
			//	战斗结束延时0.5s处理
			CoroutineManager.Instance.SetTimeOut (0.5f, OnDelayCompleted);
		}
		
		/// <summary>
		/// 延时完成
		/// </summary>
		private void OnDelayCompleted() {
			// Once three continues have been counted, AdReviveCount is 3, HasAdReviveTimes returns
			// false, and the end panel is shown directly.
			if (AdMob.AdRewardVideoView.IsAdResourcesInited && model.HasAdReviveTimes ()) {
				//	激励视频资源已初始化, 且未达到广告复活上限次数时触发
				
				mBattleLosePanel = new Panel.BattleLosePanel();
				mBattleLosePanel.AddContinueListener(OnLoseContinue);
				mBattleLosePanel.AddQuitListener(OnLoseQuit);
				mBattleLosePanel.Show();
			} else {
				OnBattleEnd ();
			}
		}
		
		/// <summary>
		/// 丢失继续
		/// </summary>
		private void OnLoseContinue() {
			ClearBattleLosePanel ();
			
			// The count is raised before revive is dispatched, so the next finish already sees it.
			model.AdReviveCount++;
			TalkingDataGA.OnEvent ("AdVedioRevive");
			
			//	广告复活
			eventDispatcher.Dispatch ("revive");
		}
		
		/// <summary>
		/// 丢失退出
		/// </summary>
		private void OnLoseQuit() {
			ClearBattleLosePanel ();
			
			OnBattleEnd ();
		}
		
		/// <summary>
		/// 战斗真正结束
		/// </summary>
		private void OnBattleEnd() {
			TalkingDataGA.OnEvent ("FinishGame");
			
			Social.SocialManager.Insance.ReportScore("YOUR_LEADERBOARD_ID", model.Score, null);
			
			
			bool isBestScore = false;
			// The comparison is strictly greater, so equalling the stored best does not count as a
			// new best score.
			if (LocalStore.BestScore < model.Score) {
				LocalStore.BestScore = model.Score;
				isBestScore = true;
			}
			
			mBattleEndPanel = new Panel.BattleEndPanel (model.Score, isBestScore);
			mBattleEndPanel.AddQuitListener (OnQuit);
			mBattleEndPanel.Show ();
			
			if (AdMob.AdInterstitialView.IsAdResourcesInited) {
				TalkingDataGA.OnEvent ("AdInterstitial");
				
				AdMob.AdInterstitialView.Show ();
			}
		}
		
		/// <summary>
		/// 停止游戏
		/// </summary>
		private void OnQuit() {
			ClearBattleEndPanel ();
			
			eventDispatcher.Dispatch ("pre_start");
		}
		
		private void ClearBattleEndPanel() {
			if (mBattleEndPanel != null) {
				mBattleEndPanel.RemoveQuitListener(OnQuit);
				mBattleEndPanel.Close();
				mBattleEndPanel = null;
			}
		}
		
		private void ClearBattleLosePanel() {
			if (mBattleLosePanel != null) {
				mBattleLosePanel.RemoveContinueListener(OnLoseContinue);
				mBattleLosePanel.RemoveQuitListener(OnLoseQuit);
				mBattleLosePanel.Close();
				mBattleLosePanel = null;
			}
		}

		public override void OnLeaveScene () {
			ClearBattleEndPanel ();
			ClearBattleLosePanel ();
			
			base.OnLeaveScene ();
		}
	}
}
