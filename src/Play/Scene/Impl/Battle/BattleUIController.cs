/*
 * Drives the score panel during a round. On joining, it creates and registers the panel. It copies
 * model score updates into the panel, shows it on request_start and start, and closes it on
 * finish.
 */
using UnityEngine;
using UI;
using Common.Event;
using Common.Touch;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗UI控制器
	/// </summary>
	public class BattleUIController : BattleController {
		
		/// <summary>
		/// 面板
		/// </summary>
		private BattlePanel mPanel;
		
		/// <summary>
		/// 请求开始
		/// </summary>
		private bool mIsRequestStart;
		
		public BattleUIController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}

		public override void OnJoinScene () {
			base.OnJoinScene ();
			
			model.AddEventListener (BattleModelEvent.SCORE_UPDATE, OnScoreUpdate);
			TouchManager.Instance.AddEventListener (TouchEvent.TouchStart, OnTouchStart);
						
			mPanel = new BattlePanel ();
			UIManager.Instance.AddUI (mPanel, 2);
		}
		
		private void OnScoreUpdate(IEvent evt) {
			mPanel.SetScore (model.Score);
		}
		
		private void OnTouchStart(IEvent evt) {
			if (!isStart) {
				return;
			}
			mPanel.SetClickTipsEnable (false);
		}

		protected override void OnRequestStart () {
			mIsRequestStart = true;
			
			mPanel.SetScore (model.Score);
			mPanel.Show ();
		}

		protected override void OnStart () {
			mPanel.Show ();
			
			// The click hint appears only for a start that follows request_start, not for the
			// start dispatched after a revive countdown. The first touch of the running round
			// hides it again.
			if (mIsRequestStart) {
				mPanel.SetClickTipsEnable (true);
			}
			mIsRequestStart = false;
		}

		protected override void OnFinish () {
			// The panel is closed on finish and shown again by start after a revive, or by
			// request_start in a new round.
			mPanel.Close ();
			mPanel.SetClickTipsEnable (false);
		}
		
		public override void OnLeaveScene () {
			model.RemoveEventListener (BattleModelEvent.SCORE_UPDATE, OnScoreUpdate);
			TouchManager.Instance.RemoveEventListener (TouchEvent.TouchStart, OnTouchStart);
			
			UIManager.Instance.RemoveUI (mPanel, true);
			mPanel = null;
			
			base.OnLeaveScene ();
		}
	}
}
