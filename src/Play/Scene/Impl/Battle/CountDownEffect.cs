/*
 * Countdown overlay shown on UI layer 4; Init schedules it to close itself after a timeout of 4
 * and then run the callback, if one was given.
 */
using System;
using UI;
using Common.Manager;

namespace Play.Scene.Impl.Battle{
	public class CountDownEffect:UIBase{
		private Action mCallback;
		public CountDownEffect(Action callback):base("battle/effect/countdowneffect"){
			mCallback = callback;
		}
		protected override void Init ()
		{
			CoroutineManager.Instance.SetTimeOut(4,()=>{
				Close();
				if(mCallback != null){
					mCallback();
				}
			});
		}
		public void Show(){
			UIManager.Instance.AddUI(this,4);
		}
		public void Close(){
			UIManager.Instance.RemoveUI(this,true);
		}
	}
}
