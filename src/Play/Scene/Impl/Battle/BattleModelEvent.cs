/*
 * String names for the score and player color update events.
 */
using Play.Scene.Impl.Battle;

namespace Play.Scene.Impl.Battle{
	public class BattleModelEvent {
		public const string PLAYER_COLOR_UPDATE = "player_color_update";
		public const string SCORE_UPDATE = "score_update";
	}
}
