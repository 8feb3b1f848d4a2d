/*
 * Shows the main panel on pre_start and closes it on request_start. Its start button dispatches
 * request_start only while mEnable is set, which is between those two events.
 */
using UnityEngine;
using Panel = Play.Panel;
using UI;
using Common.Event;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 主面板控制器
	/// </summary>
	public class MainPanelController : BattleController {
		
		private Panel.MainPanel mPanel;
		
		/// <summary>
		/// 可用
		/// </summary>
		private bool mEnable;
		
		public MainPanelController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}

		public override void OnJoinScene () {
			base.OnJoinScene ();

			mPanel = new Panel.MainPanel ();
			mPanel.AddStartListener (OnRequestStartEvent);
			
			UIManager.Instance.AddUI (mPanel, 2);
		}

		private void OnRequestStartEvent () {
			// mEnable starts false, so presses before the first pre_start do nothing, and a second
			// press after request_start is ignored.
			if (mEnable) {
				eventDispatcher.Dispatch ("request_start");
			}
		}

		protected override void OnPreStart () {
			mEnable = true;
			mPanel.Show ();
		}
		
		protected override void OnRequestStart () {
			mEnable = false;
			mPanel.Close ();
		}

		public override void OnLeaveScene () {
			mPanel.RemoveStartListener (OnRequestStartEvent);
			
			UIManager.Instance.RemoveUI (mPanel, true);
			mPanel = null;
			
			base.OnLeaveScene ();
		}
	}
}
