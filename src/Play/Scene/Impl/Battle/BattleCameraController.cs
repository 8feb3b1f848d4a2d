using UnityEngine;
using DG.Tweening;
using Common.Event;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗摄像机控制器
	/// </summary>
	public class BattleCameraController : BattleController {
		
		/// <summary>
		/// 摄像机位置偏移
		/// </summary>
		static Vector3 CAMERA_OFFSET = new Vector3 (0, -5, -5);

		/// <summary>
		/// 摄像机观察方向偏移
		/// </summary>
		static Vector3 LOOKAT_OFFSET = new Vector3 (0, 0, -1);
		
		static Vector3 DEFAULT_CAMERA_POSITION = new Vector3 (0, 0, -7);
		static Quaternion DEFAULT_CAMERA_ROTATION = Quaternion.identity;
		
		/// <summary>
		/// 摇摄是否可用
		/// </summary>
		bool mEnableShake;
		
		/// <summary>
		/// 水平方向摇摄距离
		/// </summary>
		float mHorizontal;
		
		/// <summary>
		/// 水平方向摇摄速度
		/// </summary>
		float mHorizontalSpeed;
		
		/// <summary>
		/// 垂直方向摇摄距离
		/// </summary>
		float mVertical;
		
		/// <summary>
		/// 垂直方向摇摄速度
		/// </summary>
		float mVerticalSpeed;
		
		/// <summary>
		/// Shake offset now added to the camera
		/// </summary>
		Vector3 mShakeOffset;
		
		/// <summary>
		/// 序列动画
		/// </summary>
		Sequence mSequence;

		/// <summary>
		/// Drives the main camera: follows the player on y with x pinned to 0, fades in from a
		/// fixed pose on start, and adds a decaying random shake.
		/// </summary>
		public BattleCameraController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}

		public override void OnJoinScene () {
			base.OnJoinScene ();
			
			eventDispatcher.AddEventListener ("shake", OnCameraShake);
		}

		private void OnCameraShake(IEvent evt) {
			BattleShakeData data = (BattleShakeData)evt.Data;
			
			mEnableShake = true;
			mHorizontal = data.horizontal;
			// Speeds are chosen so both amplitudes reach 0 after data.time seconds; e.g. 0.3 over
			// 0.15s decays at 2 units per second. A zero time gives an infinite speed and ends the
			// shake on the first frame.
			mHorizontalSpeed = mHorizontal / data.time;
			mVertical = data.vertical;
			mVerticalSpeed = mVertical / data.time;
		}

		protected override void OnPreStart () {
			StopTween ();
			
			Transform transform = Camera.main.transform;
			transform.position = DEFAULT_CAMERA_POSITION;
			transform.rotation = DEFAULT_CAMERA_ROTATION;
		}

		protected override void OnRequestStart () {
			// Computes the follow pose first, then resets to the default pose and tweens into it,
			// so the start is a 0.5s glide instead of a jump.
			UpdateCamera ();
			LookAtPlayer ();
			Transform transform = Camera.main.transform;
			Vector3 position = transform.position;
			Quaternion rotation = transform.rotation;
			transform.position = DEFAULT_CAMERA_POSITION;
			transform.rotation = DEFAULT_CAMERA_ROTATION;
			
			StopTween ();

			mSequence = DOTween.Sequence ();
			mSequence.Append (transform.DOMove (position, 0.5f));
			mSequence.Join (transform.DORotateQuaternion (rotation, 0.5f));
			mSequence.AppendCallback (delegate() {
				// Clearing the field here keeps StopTween from killing a sequence that has already
				// finished.
				StopTween();
			});
		}
	
		public override void Update (float time) {
			base.Update (time);
			
			if (!isStart) {
				// Shake still plays before start and after finish, so the hit shake shows even
				// though following has stopped.
				UpdateShake (time);
				return;
			}

			//	更新摄像头
			UpdateCamera ();
			//	相机摇摄
			UpdateShake (time);
		}

		/// <summary>
		/// 更新摄像机
		/// </summary>
		private void UpdateCamera() {
			Vector3 playerPosition = battleScene.Player.ResTransform.position;
			playerPosition.x = 0;
			
			// Position is rewritten every frame before the shake is added, so shake offsets never
			// accumulate across frames.
			Camera.main.transform.position = playerPosition + CAMERA_OFFSET;
			mShakeOffset = Vector3.zero;
		}
		
		/// <summary>
		/// 更新摇摄
		/// </summary>
		/// <param name="time">Time.</param>
		private void UpdateShake(float time) {
			if (mEnableShake) {
				Transform transform = Camera.main.transform;
				// The offset is applied after UpdateCamera; if the order were reversed the follow
				// would erase the shake.
				// The last offset is taken off first, so offsets never add up while nothing follows.
				Vector3 offset = new Vector3 (Random.Range (-mHorizontal, mHorizontal), Random.Range (-mVertical, mVertical));
				transform.position = transform.position - mShakeOffset + offset;
				mShakeOffset = offset;
				
				mHorizontal -= mHorizontalSpeed * time;
				mHorizontal = System.Math.Max (0, mHorizontal);
				mVertical -= mVerticalSpeed * time;
				mVertical = System.Math.Max (0, mVertical);
				
				if (mHorizontal <= 0 && mVertical <= 0) {
					//	摇摄损耗完毕
					mEnableShake = false;
					transform.position = transform.position - mShakeOffset;
					mShakeOffset = Vector3.zero;
				}
			}
		}

		/// <summary>
		/// 使相机面朝玩家
		/// </summary>
		private void LookAtPlayer() {
			Vector3 position = battleScene.Player.ResTransform.position;
			position.x = 0;
			// Vector3.back as the up vector keeps the view oriented for movement along +y.
			Camera.main.transform.LookAt (position + LOOKAT_OFFSET, Vector3.back);
		}
		
		private void StopTween() {
			if (mSequence != null) {
				mSequence.Kill (false);
				mSequence = null;
			}
		}

		public override void OnLeaveScene () {
			StopTween ();
			
			eventDispatcher.RemoveEventListener ("shake", OnCameraShake);
			
			base.OnLeaveScene ();
		}
	}
}
