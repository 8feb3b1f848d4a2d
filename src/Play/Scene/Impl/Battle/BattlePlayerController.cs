/*
 * Moves the player along the lanes and decides when a round ends. On pre_start it creates the
 * player at the origin. On request_start it tweens the player onto the left lane's start and then
 * dispatches start. Each Update during a running, unlocked round advances the current lane, moves
 * the player, sets the score from its y, and checks for obstacles and water. A touch begins a
 * switch to the other lane, which Update completes over several frames. Hitting the obstacle
 * colour destroys the player and dispatches finish. On revive, a new player is placed on the
 * opposite lane and the round restarts after a countdown.
 */
using UnityEngine;
using DG.Tweening;
using Common.Event;
using Common.Touch;
using Audio;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗玩家控制器
	/// </summary>
	public class BattlePlayerController : BattleController {
		
		/// <summary>
		/// 水平方向移动速度
		/// </summary>
		private const float HORIZONTAL_MOVE_SPEED = 20f;
		
		/// <summary>
		/// 垂直方向移动速度
		/// </summary>
		private const float VERTICAL_MOVE_SPEED = 5f;

		/// <summary>
		/// 玩家
		/// </summary>
		private ScenePlayer mPlayer;
		
		/// <summary>
		/// 玩家状态
		/// </summary>
		private PlayerState mState;
		
		/// <summary>
		/// 计时器
		/// </summary>
		private float mTime;
		
		public BattlePlayerController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}
		
		public override void OnJoinScene () {
			base.OnJoinScene ();
			
			TouchManager.Instance.AddEventListener (TouchEvent.TouchStart, OnTouchStart);
			
			eventDispatcher.AddEventListener ("revive", OnRevive);
		}
		
		/// <summary>
		/// The new player goes on the lane opposite the one it was hit on, with that lane's
		/// TargetVertical copied across so progress is kept.
		/// </summary>
		private void OnRevive(IEvent evt) {
			Vector2 position;
			if (mState == PlayerState.Left) {
				battleScene.RightLine.TargetVertical = battleScene.LeftLine.TargetVertical;
				position = battleScene.RightLine.TargetPosition;
				mState = PlayerState.Right;
			} else {
				battleScene.LeftLine.TargetVertical = battleScene.RightLine.TargetVertical;
				position = battleScene.LeftLine.TargetPosition;
				mState = PlayerState.Left;
			}
			
			mPlayer = new ScenePlayer ();
			mPlayer.SetColor (model.PlayerColor);
			mPlayer.ResTransform.position = position;
			battleScene.Player = mPlayer;
			
			// The trail is off during the countdown; OnCountDownCompleted turns it back on just
			// before dispatching start.
			mPlayer.EnableTrail (false);

			new CountDownEffect (OnCountDownCompleted).Show ();
		}
		
		private void OnCountDownCompleted() {
			mPlayer.EnableTrail (true);
			
			eventDispatcher.Dispatch ("start");
		}

		protected override void OnPreStart () {
			DestroyPlayer ();
			
			mPlayer = new ScenePlayer ();
			mPlayer.SetColor (model.PlayerColor);
			mPlayer.ResTransform.position = Vector3.zero;
			battleScene.Player = mPlayer;
		}

		protected override void OnRequestStart () {
			mState = PlayerState.Left;
			mTime = 0;
			BattleLine left = battleScene.LeftLine;
			left.TargetVertical = 0f;
			// The tween's end point is read once, here. start is dispatched only when the tween
			// completes, so touches and Update stay idle for those 0.5 s.
			mPlayer.ResTransform.DOMove (left.TargetPosition, 0.5f).OnComplete (delegate() {
				eventDispatcher.Dispatch ("start");
			});
		}

		private void OnTouchStart(IEvent evt) {
			if (!isStart) {
				return;
			}
			
			if (battleScene.IsLock) {
				return;
			}
			
			// Only a settled state begins a switch, so touches during MoveToLeft or MoveToRight
			// are ignored. Copying TargetVertical carries the player's progress over to the other
			// lane.
			if (mState == PlayerState.Left) {
				mState = PlayerState.MoveToRight;
				battleScene.RightLine.TargetVertical = battleScene.LeftLine.TargetVertical;
			} else if (mState == PlayerState.Right) {
				mState = PlayerState.MoveToLeft;
				battleScene.LeftLine.TargetVertical = battleScene.RightLine.TargetVertical;
			}
		}

		public override void Update (float time) {
			base.Update (time);
			
			if (!isStart) {
				return;
			}
			
			//	锁定板为真时
			if (battleScene.IsLock) {
				return;
			}
			
			mTime += time;
			// Speed grows with running time: 5 at first, 6 after 60 s and 7 after 120 s. mTime is
			// reset only in request_start, so it keeps counting across revives. Each frame moves
			// len = speed × frame time, for example 6 × 0.02 = 0.12.
			float verticalSpeed = VERTICAL_MOVE_SPEED + mTime / 60.0f;		//	每60秒速度提高1
			float len = verticalSpeed * time;
			
			if (mState == PlayerState.Left) {
				BattleLine line = battleScene.LeftLine;
				line.Move (len);
				
				//	更新位置
				mPlayer.ResTransform.position = line.TargetPosition;
			} else if (mState == PlayerState.Right) {
				BattleLine line = battleScene.RightLine;
				line.Move (len);
				
				//	更新位置
				mPlayer.ResTransform.position = line.TargetPosition;
			} else if (mState == PlayerState.MoveToLeft) {
				BattleLine left = battleScene.LeftLine;
				left.Move (len);
				Vector2 position = left.TargetPosition;
				Vector2 current = mPlayer.ResTransform.position;
				
				// x moves 20 units per second while y follows the lane by len. When x reaches or
				// passes the lane's x, it is clamped and the state settles, so the effect, sound
				// and shake happen once per switch. For example, a 1.7-unit gap at 0.02 s frames
				// moves 0.4 per frame and lands on the fifth frame.
				current.x -= HORIZONTAL_MOVE_SPEED * time;
				current.y += len;
				if (current.x <= position.x) {
					current.x = position.x;
					mState = PlayerState.Left;
					
					ShowJumpEffect (true);
					AudioManager.Instance.PlaySound ("audio/sound_jump");
					
					DispatcherJumpShakeEvent ();
				}
				
				mPlayer.ResTransform.position = current;
			} else if (mState == PlayerState.MoveToRight) {
				BattleLine right = battleScene.RightLine;
				right.Move (len);
				Vector2 position = right.TargetPosition;
				Vector2 current = mPlayer.ResTransform.position;
				
				current.x += HORIZONTAL_MOVE_SPEED * time;
				current.y += len;
				if (current.x >= position.x) {
					current.x = position.x;
					mState = PlayerState.Right;
					
					ShowJumpEffect (false);
					AudioManager.Instance.PlaySound ("audio/sound_jump");
					
					DispatcherJumpShakeEvent ();
				}
				
				mPlayer.ResTransform.position = current;
			}
			
			// These checks run on every frame, but hit and colour checks act only in Left or
			// Right, so a player mid-switch neither hits an obstacle nor picks up water. The hit
			// is checked before water can change the colour on the same frame.
			UpdateScore ();
			CheckHitObstracle ();
			CheckUpdateColor ();
		}
		
		/// <summary>
		/// 更新分数
		/// </summary>
		private void UpdateScore() {
			// The score is the integer part of y; for example, y 37.9 scores 37.
			model.Score = (int)mPlayer.ResTransform.position.y;
		}
		
		/// <summary>
		/// 检测撞击障碍
		/// </summary>
		private void CheckHitObstracle() {
			if (mState == PlayerState.Left) {
				BattleColor color = battleScene.LeftLine.TargetLineInfo.Color;
				if (color == BattleUtil.GetObstracleColor (model.PlayerColor)) {
					ShowHitObstracleEffect ();
					
					DispatcherHitShakeEvent ();
					
					DestroyPlayer ();
					
					AudioManager.Instance.PlaySound ("audio/sound_bomb");
					
					// finish clears isStart, so from the next frame Update returns early and no
					// longer reads the destroyed player.
					eventDispatcher.Dispatch ("finish");
				}
			} else if (mState == PlayerState.Right) {
				BattleColor color = battleScene.RightLine.TargetLineInfo.Color;
				if (color == BattleUtil.GetObstracleColor (model.PlayerColor)) {
					ShowHitObstracleEffect ();
					
					DispatcherHitShakeEvent ();
					
					DestroyPlayer ();
					
					AudioManager.Instance.PlaySound ("audio/sound_bomb");
					
					eventDispatcher.Dispatch ("finish");
				}
			}
		}
		
		/// <summary>
		/// 检测更新 玩家颜色
		/// </summary>
		private void CheckUpdateColor() {
			if (mState == PlayerState.Left) {
				BattleColor color = battleScene.LeftLine.TargetLineInfo.Color;
				// Water sets the player to its matching colour. UpdatePlayerColor ignores repeats
				// while the player crosses the four water units.
				if (color == BattleColor.blueWater) {
					UpdatePlayerColor (BattleColor.blue);
				} else if (color == BattleColor.redWater) {
					UpdatePlayerColor (BattleColor.red);
				}
			} else if (mState == PlayerState.Right) {
				BattleColor color = battleScene.RightLine.TargetLineInfo.Color;
				if (color == BattleColor.blueWater) {
					UpdatePlayerColor (BattleColor.blue);
				} else if (color == BattleColor.redWater) {
					UpdatePlayerColor (BattleColor.red);
				}
			}
		}
		
		/// <summary>
		/// 更新玩家颜色
		/// </summary>
		/// <param name="color">Color.</param>
		private void UpdatePlayerColor(BattleColor color) {
			
			//	已经是相同的颜色
			if (model.PlayerColor == color) {
				return;
			}
			
			model.PlayerColor = color;
			mPlayer.SetColor (color);
		}
		
		private void ShowJumpEffect(bool left) {
			string effectPath = string.Empty;
			if (left) {
				if (model.PlayerColor == BattleColor.blue) {
					effectPath = "battle/effect/bluehitleft";
				} else if (model.PlayerColor == BattleColor.red) {
					effectPath = "battle/effect/redhitleft";
				}
			} else {
				if (model.PlayerColor == BattleColor.blue) {
					effectPath = "battle/effect/bluehitright";
				} else if (model.PlayerColor == BattleColor.red) {
					effectPath = "battle/effect/redhitright";
				}
			}
			BattleUtil.ShowEffect (effectPath, mPlayer.Position, 0.3f);
		}
		
		/// <summary>
		/// 显示撞到障碍物特效
		/// </summary>
		private void ShowHitObstracleEffect() {
			string effectPath = string.Empty;
			if (model.PlayerColor == BattleColor.blue) {
				effectPath = "battle/effect/bluehitobstracle";
			} else if (model.PlayerColor == BattleColor.red) {
				effectPath = "battle/effect/redhitobstracle";
			}
			BattleUtil.ShowEffect (effectPath, mPlayer.Position, 0.5f);
		}
		
		/// <summary>
		/// 派发撞击摇摄事件
		/// </summary>
		private void DispatcherHitShakeEvent() {
			eventDispatcher.Dispatch ("shake", new BattleShakeData (0, 0.5f, 0.15f));
		}
		
		/// <summary>
		/// 派发跳动摇摄事件
		/// </summary>
		private void DispatcherJumpShakeEvent() {
			eventDispatcher.Dispatch ("shake", new BattleShakeData (0.3f, 0, 0.15f));
		}

		/// <summary>
		/// 销毁玩家
		/// </summary>
		private void DestroyPlayer() {
			if (mPlayer != null) {
				mPlayer.Dispose ();
			}
			battleScene.Player = null;
		}
		
		public override void OnLeaveScene () {
			DestroyPlayer ();
			
			TouchManager.Instance.RemoveEventListener (TouchEvent.TouchStart, OnTouchStart);
			
			eventDispatcher.RemoveEventListener ("revive", OnRevive);
			
			base.OnLeaveScene ();
		}
	}
}
