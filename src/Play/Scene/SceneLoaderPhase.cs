/*
 * Phases of scene loading; SceneInited is the only one defined.
 */
namespace Play.Scene
{
	public enum SceneLoaderPhase
	{
		SceneInited
	}
}
