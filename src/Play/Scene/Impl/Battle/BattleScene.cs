using UnityEngine;
using Common.Event;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗场景
	/// </summary>
	public class BattleScene : SceneBase {

		/// <summary>
		/// 战斗模型
		/// </summary>
		private BattleModel mModel = new BattleModel ();

		/// <summary>
		/// 事件派发器
		/// </summary>
		private EventDispatcher mEventDispatcher = new EventDispatcher ();

		public BattleScene (IContext context, GameObject resGameObject) : base(context, resGameObject) {
			// The lines come first: the player's request_start reads them.
			AddSceneController (new BattleLineController (this, mModel, mEventDispatcher));
			AddSceneController (new BattlePlayerController (this, mModel, mEventDispatcher));
			AddSceneController (new BattleCameraController (this, mModel, mEventDispatcher));
			AddSceneController (new BattleUIController (this, mModel, mEventDispatcher));
			AddSceneController (new MainPanelController (this, mModel, mEventDispatcher));
			AddSceneController (new BattleEndController (this, mModel, mEventDispatcher));
		}

		public BattleLine LeftLine { get; set; }

		public BattleLine RightLine { get; set; }

		public ScenePlayer Player { get; set; }

		public bool IsLock { get; set; }

		/// <summary>
		/// The model's reset is added before the controllers join, so each run starts from it.
		/// </summary>
		public override void OnJoinScene () {
			mEventDispatcher.AddEventListener ("pre_start", OnPreStart);
			base.OnJoinScene ();
			mEventDispatcher.Dispatch ("pre_start");
		}

		private void OnPreStart (IEvent evt) {
			mModel.Reset ();
		}

		public override void OnLeaveScene () {
			base.OnLeaveScene ();
			mEventDispatcher.RemoveEventListener ("pre_start", OnPreStart);
		}
	}
}
