/*
 * A scene controller's lifecycle: joining, per-frame update with a time, leaving, disposal.
 */
namespace Play.Scene
{
	public interface ISceneController
	{
		void OnJoinScene();
		void Update(float time);
		void OnLeaveScene();
		void Dispose();
	}
}
