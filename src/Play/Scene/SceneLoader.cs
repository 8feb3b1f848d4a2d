/*
 * Singleton that switches scenes through a LoadSceneCommand and broadcasts load phases to
 * listeners. LoadScene ignores a request for the current scene unless reload is set, and refuses a
 * second load while one is running. It builds a SceneContext when none is given, then runs the
 * command. The command's success, failure and cancel events release it and clear the loading flag.
 * Listeners are kept per phase as one combined delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Common.Command;
using Common.Manager;

namespace Play.Scene
{
	public class SceneLoader
	{
		private static SceneLoader mInstance;
		//当前场景
		private SceneBase mCurScene;
		private Command<LoadSceneContent> mCommand;
		private bool mIsLoadingScene;
		//场景加载事件
		Dictionary<SceneLoaderPhase, Action> mListeners = new Dictionary<SceneLoaderPhase, Action>();

		private SceneLoader(){}
		public static SceneLoader Instance{
			get{
				if(mInstance == null){
					mInstance = new SceneLoader();
				}
				return mInstance;
			}
		}
		public SceneBase CurScene{get{return mCurScene;}}
		public bool IsLoadingScene{get{return mIsLoadingScene;}}
		public void LoadScene(string sceneName, IContext context = null ,bool reload = false)
		{
			//判断是否加载当前场景
			if(reload == false && mCurScene != null && mCurScene.Info.SceneName == sceneName)
			{
				return;
			}
			if(mIsLoadingScene)
			{
				Debug.LogError("Scene is Loading!");
				return;
			}
			//生成场景切换上下文
			if (context == null)
			{
				if (mCurScene != null)
				{
					// With a current scene, the context records the scene it comes from as well as
					// the target.
					context = new SceneContext(mCurScene.Info.SceneName, sceneName);
				}
				else
				{
					context = new SceneContext(sceneName);
				}
			}
			//开始场景切换
			mIsLoadingScene = true;
			LoadSceneContent content = new LoadSceneContent();
			content.context = context;
			mCommand = new LoadSceneCommand();
			mCommand.OnSuccess += OnCommandSuccess;
			mCommand.OnFail += OnCommandFail;
			mCommand.OnCancel += OnCommandFail;
			mCommand.Execute(content);
		}
		/// <summary>
		/// Only success fires SceneInited.
		/// </summary>
		private void OnCommandSuccess(Command<LoadSceneContent> command, LoadSceneContent content)
		{
			DisposeCommand();
			mIsLoadingScene = false;
			Invoke(SceneLoaderPhase.SceneInited);
		}
		/// <summary>
		/// Failure and cancel drop the command and clear the loading flag, so the next LoadScene
		/// can run.
		/// </summary>
		private void OnCommandFail(Command<LoadSceneContent> command, LoadSceneContent content)
		{
			DisposeCommand();
			mIsLoadingScene = false;
		}
		private void DisposeCommand()
		{
			// Does nothing when no command is held; otherwise it detaches all three handlers
			// before dropping the reference.
			if(mCommand != null)
			{
				mCommand.OnSuccess -= OnCommandSuccess;
				mCommand.OnFail -= OnCommandFail;
				mCommand.OnCancel -= OnCommandFail;
				mCommand = null;
			}
		}
		internal void SetCurrentScene(SceneBase scene)
		{
			mCurScene = scene;
		}
		internal void Invoke(SceneLoaderPhase phase)
		{
			if(mListeners.ContainsKey(phase))
			{
				// Runs every delegate added for the phase, in the order added; a phase with no
				// listener does nothing.
				mListeners[phase]();
			}
		}
		public void AddListener(SceneLoaderPhase phase,Action action)
		{
			Action current;
			if(mListeners.TryGetValue(phase,out current))
			{
				// Delegate equality compares target and method, so adding the same handler twice
				// keeps a single copy.
				if(Array.IndexOf(current.GetInvocationList(),action) == -1)
				{
					current += action;
					mListeners[phase] = current;
				}
			}
			else
			{
				current = action;
				mListeners.Add(phase, current);
			}
		}
		public void RemoveListener(SceneLoaderPhase phase,Action action)
		{
			Action current;
			if(mListeners.TryGetValue(phase,out current))
			{
				// Removing an action that was never added leaves the delegate unchanged; once the
				// last action is gone, the phase key is dropped.
				current -= action;
				if(current == null)
				{
					mListeners.Remove(phase);
				}
				else
				{
					mListeners[phase] = current;
				}
			}
		}
	}
	public class SceneNames
	{
		public const string Battle = "battle";
	}
}
