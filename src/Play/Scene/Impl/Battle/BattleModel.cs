/*
 * Holds per-round state: ad revive count, score and player colour. The score and colour setters
 * dispatch SCORE_UPDATE or PLAYER_COLOR_UPDATE only when the value actually changes. AdReviveCount
 * is set without any event.
 */
using Common.Event;

namespace Play.Scene.Impl.Battle {
	/// <summary>
	/// 战斗模型
	/// </summary>
	public class BattleModel : EventDispatcher {
		
		/// <summary>
		/// 广告复活最大次数
		/// </summary>
		private const int MAX_AD_REVIVE_COUNT = 3;
		
		/// <summary>
		/// 广告复活次数
		/// </summary>
		private int mAdReviveCount;
		
		/// <summary>
		/// 分数
		/// </summary>
		private int mScore;
		
		/// <summary>
		/// 玩家颜色
		/// </summary>
		private BattleColor mPlayerColor;

		/// <summary>
		/// Reset writes the fields directly, so it dispatches no update events.
		/// </summary>
		public BattleModel () {
			Reset ();
		}
		
		public void Reset() {
			mAdReviveCount = 0;
			mScore = 0;
			// Every run starts blue, with no revive used.
			mPlayerColor = BattleColor.blue;
		}
		
		public BattleColor PlayerColor {
			get {
				return mPlayerColor;
			}
			set {
				if (mPlayerColor == value) {
					return;
				}
				mPlayerColor = value;
				Dispatch (BattleModelEvent.PLAYER_COLOR_UPDATE);
			}
		}
		
		public int AdReviveCount {
			get {
				return mAdReviveCount;
			}
			set {
				mAdReviveCount = value;
			}
		}

		public int Score {
			get {
				return mScore;
			}
			set {
				if (mScore == value) {
					return;
				}
				mScore = value;
				Dispatch (BattleModelEvent.SCORE_UPDATE);
			}
		}
		
		/// <summary>
		/// Returns true for counts 0, 1 and 2, and false from 3 on.
		/// </summary>
		public bool HasAdReviveTimes() {
			return mAdReviveCount < MAX_AD_REVIVE_COUNT;
		}
	}
}
