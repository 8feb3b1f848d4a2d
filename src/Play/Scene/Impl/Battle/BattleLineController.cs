/*
 * Builds and trims the two lanes the player runs on. At request_start it creates the left and
 * right BattleLine and fills both with white up to 15; LineTo then extends them to 30 in random
 * segments. While a round runs, Update keeps both lanes filled 30 units ahead of the player's y
 * and deletes them 5 units behind. In each segment one lane gets a passable stretch followed by an
 * obstacle, while the other lane gets only passable colours. Every 50 to 99 units, a four-unit
 * water stretch covers both lanes and flips the colour that generation is based on.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Common.Event;

namespace Play.Scene.Impl.Battle {

	/// <summary>
	/// 战斗线控制器
	/// </summary>
	public class BattleLineController : BattleController {
		
		/// <summary>
		/// 白色材质
		/// </summary>
		static private Material WHITE = Resources.Load<Material> ("battle/road/white");
		
		/// <summary>
		/// 蓝色材质
		/// </summary>
		static private Material BLUE = Resources.Load<Material> ("battle/road/blue");
		
		/// <summary>
		/// 红色材质
		/// </summary>
		static private Material RED = Resources.Load<Material> ("battle/road/red");
		
		
		/// <summary>
		/// 路初始开始垂直位置
		/// </summary>
		static private int INIT_START_VERTICAL = -5;
		
		/// <summary>
		/// 路初始目的垂直位置
		/// </summary>
		static private int INIT_TO_VERTICAL = 15;
		
		/// <summary>
		/// 路初始结束垂直位置
		/// </summary>
		static private int INIT_END_VERTICAL = 30;
		
		
		/// <summary>
		/// 随机障碍最小值
		/// </summary>
		static private int RANDOM_OBSTACLE_MIN = 1;
		
		/// <summary>
		/// 随机障碍最大值
		/// </summary>
		static private int RANDOM_OBSTACLE_MAX = 3;
		
		
		/// <summary>
		/// 随机最小值
		/// </summary>
		static private int RANDOM_MIN = 1;
		
		/// <summary>
		/// 随机最大值
		/// </summary>
		static private int RANDOM_MAX = 3;
		
		
		/// <summary>
		/// 随机战斗水最小值
		/// </summary>
		static private int RANDOM_BATTLE_WATER_MIN = 50;
		
		/// <summary>
		/// 随机战斗水最大值
		/// </summary>
		static private int RANDOM_BATTLE_WATER_MAX = 100;
		
		/// <summary>
		/// 战斗水长度
		/// </summary>
		static private int BATTLE_WATER_LEN = 4;
		
		/// <summary>
		/// 玩家头部垂直距离
		/// </summary>
		static private int PLAYER_PREX_VERTICAL = 5;
		
		/// <summary>
		/// 玩家尾部垂直距离
		/// </summary>
		static private int PLAYER_POST_VERTICAL = 30;

		
		/// <summary>
		/// 玩家颜色
		/// </summary>
		private BattleColor mPlayerColor;
		
		/// <summary>
		/// 可阻碍颜色
		/// </summary>
		private BattleColor mObstracleColor;
		
		/// <summary>
		/// 可通过颜色组
		/// </summary>
		private BattleColor[] mPassableColors;
		
		/// <summary>
		/// 左侧线
		/// </summary>
		private BattleLine mLeft;
		
		/// <summary>
		/// 右侧线
		/// </summary>
		private BattleLine mRight;
		
		/// <summary>
		/// 垂直距离
		/// </summary>
		private int mVertical;
		
		/// <summary>
		/// 战斗水垂直距离
		/// </summary>
		private int mBattleWaterVertical;
		
		/// <summary>
		/// 战斗水组
		/// </summary>
		private List<BattleWater> mBattleWaters = new List<BattleWater> (2);

		public BattleLineController (BattleScene battleScene, BattleModel model, EventDispatcher eventDispatcher) : base(battleScene, model, eventDispatcher) {
		}

		/// <summary>
		/// Lanes and water pieces from the previous round are released here, so request_start
		/// builds from empty.
		/// </summary>
		protected override void OnPreStart () {
			DisposeLine ();
		}

		protected override void OnRequestStart () {
			// Integer Random.Range excludes the maximum, so the first water stretch is placed once
			// generation reaches a y from 50 to 99.
			mBattleWaterVertical = Random.Range (RANDOM_BATTLE_WATER_MIN, RANDOM_BATTLE_WATER_MAX);
			
			mPlayerColor = model.PlayerColor;
			mObstracleColor = BattleUtil.GetObstracleColor (mPlayerColor);
			mPassableColors = BattleUtil.GetPassableColors (mPlayerColor);
			
			mLeft = new BattleLine (0.1f, 10, -1.2f, -0.5f, INIT_START_VERTICAL);
			InitBattleLineMaterial (mLeft);
			mLeft.LineTo (INIT_TO_VERTICAL, BattleColor.white);
			battleScene.LeftLine = mLeft;
			
			// The right lane uses the left lane's two horizontal values mirrored about x = 0.
			mRight = new BattleLine (0.1f, 10, 0.5f, 1.2f, INIT_START_VERTICAL);
			InitBattleLineMaterial (mRight);
			mRight.LineTo (INIT_TO_VERTICAL, BattleColor.white);
			battleScene.RightLine = mRight;
			
			mVertical = INIT_TO_VERTICAL;
			
			LineTo (INIT_END_VERTICAL);
			
			// Both lanes share the static white material, so setting its alpha to 0 and tweening
			// it to opaque over 0.5 s fades in every white stretch at once.
			WHITE.color = new Color (1, 1, 1, 0);
			WHITE.DOColor (Color.white, 0.5f);
		}
		
		private void InitBattleLineMaterial(BattleLine battleLine) {
			battleLine.SetMaterial (BattleColor.white, WHITE);
			battleLine.SetMaterial (BattleColor.blue, BLUE);
			battleLine.SetMaterial (BattleColor.red, RED);
			battleLine.SetMaterial (BattleColor.blueWater, BLUE);
			battleLine.SetMaterial (BattleColor.redWater, RED);
		}
		
		/// <summary>
		/// mVertical is the y up to which both lanes are already filled. A step can overshoot the
		/// target. For example, at mVertical 29 with target 30, a 2-unit head plus a 2-unit
		/// obstacle fills to 33, and the next call continues from there.
		/// </summary>
		private void LineTo(int vertical) {
			while (mVertical < vertical) {
				if (mVertical >= mBattleWaterVertical) {
					//	遇到战斗水
					
					BattleColor waterColor;
					BattleColor nolColor;
					if (mPlayerColor == BattleColor.blue) {
						waterColor = BattleColor.redWater;
						nolColor = BattleColor.red;
					} else {
						waterColor = BattleColor.blueWater;
						nolColor = BattleColor.blue;
					}

					mLeft.LineTo (mVertical + BATTLE_WATER_LEN, waterColor);
					mRight.LineTo (mVertical + BATTLE_WATER_LEN, waterColor);
					// One BattleWater is created per unit of the stretch, appended in increasing y
					// order; ReleaseBattleWater relies on that order when it removes from the
					// front.
					for (int i = 0; i < BATTLE_WATER_LEN; ++i) {
						BattleWater batterWater = BattleWater.Create (waterColor);
						batterWater.SetVertical (mVertical + i);
						mBattleWaters.Add (batterWater);
					}
					
					mVertical += BATTLE_WATER_LEN;
					mBattleWaterVertical += Random.Range (RANDOM_BATTLE_WATER_MIN, RANDOM_BATTLE_WATER_MAX);
					
					// Generation switches to the water's colour, so the obstacles after the water
					// are chosen for the colour the player takes on when touching it.
					mPlayerColor = nolColor;
					mPassableColors = BattleUtil.GetPassableColors (mPlayerColor);
					mObstracleColor = BattleUtil.GetObstracleColor (mPlayerColor);
				} else {
					BattleLine passableLine;
					BattleLine randomLine;
					
					//	随机左右侧线
					float random = Random.value;
					if (random < 0.5f) {
						passableLine = mLeft;
						randomLine = mRight;
					} else {
						passableLine = mRight;
						randomLine = mLeft;
					}
					
					//	确定通行 头部
					int len = Random.Range (RANDOM_MIN, RANDOM_MAX);
					// Integer ranges exclude the maximum, so the passable head is 1 or 2 units and
					// the obstacle 1 or 2 units, and each segment advances 2 to 4.
					BattleColor passableColor = mPassableColors [Random.Range (0, mPassableColors.Length)];
					passableLine.LineTo (mVertical + len, passableColor);
					
					//	确定阻碍 中部
					int obstracleLen = Random.Range (RANDOM_OBSTACLE_MIN, RANDOM_OBSTACLE_MAX);
					passableLine.LineTo (mVertical + len + obstracleLen, mObstracleColor);
					
					//	随机 尾部
					int totalLen = len + obstracleLen;
					// The other lane covers the same totalLen with passable colours only, starting
					// from mVertical, which is advanced afterwards.
					RandomPassableVertical (randomLine, totalLen);
					
					mVertical += totalLen;
				}
			}
		}
		
		/// <summary>
		/// 随机产生障碍
		/// </summary>
		/// <param name="battleLine">Battle line.</param>
		/// <param name="len">Length.</param>
		private void RandomPassableVertical(BattleLine battleLine, int len) {
			// Splits len into random pieces, each with a random passable colour, ending exactly at
			// mVertical + len. With len 4, a pick of 3 leaves 1; since 1 is not above RANDOM_MIN,
			// the last piece is 1 unit.
			int vertical = mVertical;
			while (true) {
				if (len <= RANDOM_MIN) {
					battleLine.LineTo (vertical + len, mPassableColors [Random.Range (0, mPassableColors.Length)]);
					break;
				} else {
					// The upper bound len + 1 lets one piece take the whole remainder.
					int randomLen = Random.Range (RANDOM_MIN, len + 1);
					battleLine.LineTo (vertical + randomLen, mPassableColors [Random.Range (0, mPassableColors.Length)]);
					len -= randomLen;
					vertical += randomLen;
					
					if (len <= 0) {
						break;
					}
				}
			}
		}
		
		public override void Update (float time) {
			base.Update (time);
			
			if (!isStart) {
				return;
			}
			
			//	玩家垂直点
			int vertical = (int)battleScene.Player.ResTransform.position.y;
			//	丢弃垂直点
			int deleteVertical = vertical - PLAYER_PREX_VERTICAL;
			//	添加垂直点
			int toVertical = vertical + PLAYER_POST_VERTICAL;
			
			// The player's y is truncated to an int. At y 42.7, for example, the lanes are kept
			// filled to 72 and deleted below 37.
			LineTo (toVertical);
			mLeft.deleteTo (deleteVertical);
			mRight.deleteTo (deleteVertical);
			
			ReleaseBattleWater (deleteVertical);
		}
		
		/// <summary>
		/// 释放战斗水
		/// </summary>
		/// <param name="vertical">玩家垂直点.</param>
		private void ReleaseBattleWater(int vertical) {
			// Stops at the first piece at or above the line, since the list is kept in increasing
			// y order.
			while (mBattleWaters.Count > 0) {
				BattleWater data = mBattleWaters [0];
				if (data.Vertical < vertical) {
					BattleWater.Release (data);
					mBattleWaters.RemoveAt (0);
				} else {
					break;
				}
			}
		}

		private void DisposeLine() {
			if (mLeft != null) {
				mLeft.Dispose ();
				mLeft = null;
				battleScene.LeftLine = null;
			}
			
			if (mRight != null) {
				mRight.Dispose ();
				mRight = null;
				battleScene.RightLine = null;
			}
			
			if (mBattleWaters.Count > 0) {
				for (int i = 0; i < mBattleWaters.Count; ++i) {
					BattleWater.Release (mBattleWaters [i]);
				}
				mBattleWaters.Clear ();
			}
		}

		public override void OnLeaveScene () {
			DisposeLine ();
			
			base.OnLeaveScene ();
		}
	}
}
