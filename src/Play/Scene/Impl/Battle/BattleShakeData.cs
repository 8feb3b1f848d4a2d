/*
 * A shake's horizontal and vertical amounts and its time, all set by the constructor.
 */
namespace Play.Scene.Impl.Battle{
	public class BattleShakeData{
		public float horizontal;
		public float vertical;
		public float time;
		public BattleShakeData(float horizontal, float vertical, float time){
			this.horizontal = horizontal;
			this.vertical = vertical;
			this.time = time;
		}
	}
}
