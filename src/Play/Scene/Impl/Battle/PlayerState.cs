/*
 * The player's side: on the left or right, or moving toward one.
 */
namespace Play.Scene.Impl.Battle{
	public enum PlayerState{
		Left,
		Right,
		MoveToLeft,
		MoveToRight
	}
}
