/*
 * Base scene that holds a list of controllers and forwards the scene lifecycle to them in list
 * order. OnJoinScene starts the background music if one is set, joins each controller and
 * registers OnUpdate for every frame. OnLeaveScene stops the music, tells each controller to leave
 * and unregisters OnUpdate. Dispose expects OnLeaveScene to have run first, because a
 * still-registered OnUpdate would read the nulled list and throw.
 */
using System.Collections.Generic;
using UnityEngine;
using Audio;
using Common.Manager;

namespace Play.Scene
{
	public class SceneBase
	{
		private IContext mContext;
		private GameObject mResGameObject;
		private List<ISceneController> mSceneControllers = new List<ISceneController>();
		public SceneBase(IContext context, GameObject resGameObject)
		{
			mContext = context;
			mResGameObject = resGameObject;
		}
		public IContext Context{ get { return mContext; } }
		public GameObject ResGameObject{get{return mResGameObject;}}
		public SceneInfo Info{ get { return mContext.Info; } }
		/// <summary>
		/// A controller added after OnJoinScene still gets updates but never gets its own
		/// OnJoinScene call.
		/// </summary>
		protected void AddSceneController(ISceneController controller)
		{
			mSceneControllers.Add(controller);
		}
		public virtual void OnJoinScene()
		{
			if(string.IsNullOrEmpty(Info.BackgroundMusic) == false)
			{
				AudioManager.Instance.PlayBackgoundMusic(Info.BackgroundMusic);
			}
			for(int i = 0; i < mSceneControllers.Count; i ++)
			{
				mSceneControllers[i].OnJoinScene();
			}
			EnterFrameManager.Instance.AddListener(OnUpdate);
		}
		protected virtual void OnUpdate()
		{
			for (int i = 0; i < mSceneControllers.Count; i++)
			{
				// Each controller receives this frame's Time.deltaTime.
				mSceneControllers[i].Update(Time.deltaTime);
			}
		}
		public virtual void OnLeaveScene()
		{
			AudioManager.Instance.StopBackgroundMusic();
			for (int i = 0; i < mSceneControllers.Count; i++)
			{
				mSceneControllers[i].OnLeaveScene();
			}
			EnterFrameManager.Instance.RemoveListener(OnUpdate);
		}
		public virtual void Dispose()
		{
			for (int i = 0; i < mSceneControllers.Count; i++)
			{
				mSceneControllers[i].Dispose();
			}
			mSceneControllers = null;
			if(mResGameObject != null)
			{
				GameObject.Destroy(mResGameObject);
				mResGameObject = null;
			}
		}
	}
}
