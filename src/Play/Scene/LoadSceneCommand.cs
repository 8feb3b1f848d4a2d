using UnityEngine;
using Common.Command;
using Play.Scene.Impl.Battle;

namespace Play.Scene
{
	public class LoadSceneContent
	{
		public IContext context;
	}
	/// <summary>
	/// Leaves and disposes the current scene, then joins the scene the context names. A name with
	/// no scene fails and keeps the current one.
	/// </summary>
	public class LoadSceneCommand : Command<LoadSceneContent>
	{
		public override void Execute(LoadSceneContent content)
		{
			SceneBase scene = CreateScene(content.context);
			if(scene == null)
			{
				Debug.LogError("No scene named " + content.context.Info.SceneName);
				Fail(content);
				return;
			}
			SceneBase current = SceneLoader.Instance.CurScene;
			if(current != null)
			{
				current.OnLeaveScene();
				current.Dispose();
			}
			SceneLoader.Instance.SetCurrentScene(scene);
			scene.OnJoinScene();
			Success(content);
		}
		private SceneBase CreateScene(IContext context)
		{
			if(context.Info.SceneName == SceneNames.Battle)
			{
				return new BattleScene(context, new GameObject(SceneNames.Battle));
			}
			return null;
		}
	}
}
