/*
 * Base class for the battle controllers. Each one holds the scene, model and dispatcher, and
 * listens for the four phase events pre_start, request_start, start and finish. It passes each
 * event on to an empty virtual hook that subclasses override. The start and finish handlers set
 * and clear isStart, which subclasses check in Update so they skip work outside a running round.
 * OnJoinScene must run before those events fire, and OnLeaveScene removes the same four listeners.
 */
using System;
using Common.Event;

namespace Play.Scene.Impl.Battle {

	public class BattleController : ISceneController, IDisposable {
		
		/// <summary>
		/// 战斗场景
		/// </summary>
		protected BattleScene battleScene;
		
		/// <summary>
		/// 战斗模型
		/// </summary>
		protected BattleModel model;
		
		/// <summary>
		/// 事件派发器
		/// </summary>
		protected EventDispatcher eventDispatcher;

		/// <summary>
		/// 是否开始
		/// </summary>
		protected bool isStart;

		public BattleController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) {
			this.battleScene = battleScene;
			this.model = model;
			this.eventDispatcher = eventDispatcher;
		}

		public virtual void OnJoinScene () {
			eventDispatcher.AddEventListener ("pre_start", OnPreStart);
			eventDispatcher.AddEventListener ("request_start", OnRequestStart);
			eventDispatcher.AddEventListener ("start", OnStart);
			eventDispatcher.AddEventListener ("finish", OnFinish);
		}

		private void OnPreStart(IEvent evt) {
			OnPreStart ();
		}
		
		protected virtual void OnPreStart() {
			
		}
		
		private void OnRequestStart(IEvent evt) {
			OnRequestStart ();
		}
		
		protected virtual void OnRequestStart() {
			
		}
		
		/// <summary>
		/// isStart is set before the hook runs, so an override of OnStart already sees the round as
		/// running.
		/// </summary>
		protected void OnStart(IEvent evt) {
			isStart = true;
			OnStart ();
		}
		
		protected virtual void OnStart() {
			
		}
		
		private void OnFinish(IEvent evt) {
			isStart = false;
			OnFinish ();
		}
		
		protected virtual void OnFinish() {
			
		}
		
		public virtual void Update (float time) {
			
		}

		public virtual void OnLeaveScene () {
			eventDispatcher.RemoveEventListener ("pre_start", OnPreStart);
			eventDispatcher.RemoveEventListener ("request_start", OnRequestStart);
			eventDispatcher.RemoveEventListener ("start", OnStart);
			eventDispatcher.RemoveEventListener ("finish", OnFinish);
		}

		public virtual void Dispose () {
			
		}
	}
}
