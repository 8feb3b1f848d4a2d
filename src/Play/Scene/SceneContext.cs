/*
 * Describes a scene change: a context carries a SceneInfo whose name is the target scene. The
 * two-argument constructor keeps only toScene, and fromScene goes nowhere.
 */
namespace Play.Scene
{
	public interface IContext
	{
		SceneInfo Info{ get; }
	}
	public class SceneInfo
	{
		public SceneInfo(string sceneName)
		{
			SceneName = sceneName;
		}
		public string SceneName{ get; private set; }
		public string BackgroundMusic{ get; set; }
	}
	/// <summary>
	/// The context of a change to toScene.
	/// </summary>
	public class SceneContext : IContext
	{
		public SceneContext(string toScene)
		{
			Info = new SceneInfo(toScene);
		}
		public SceneContext(string fromScene, string toScene) : this(toScene)
		{
		}
		public SceneInfo Info{ get; private set; }
	}
}
