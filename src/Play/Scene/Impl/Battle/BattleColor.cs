namespace Play.Scene.Impl.Battle{
	// white comes first: a new player has it, and ScenePlayer.SetColor skips the colour it has.
	public enum BattleColor{
		white,
		blue,
		red,
		blueWater,
		redWater
	}
}
