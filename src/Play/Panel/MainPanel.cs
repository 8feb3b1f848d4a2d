/*
 * The start panel. Init wires the start button to the start listeners. Show and Close only toggle
 * the panel object's active state, so unlike the battle panels it is neither reparented nor
 * destroyed.
 */
using System;
using UnityEngine.UI;
using UI;

namespace Play.Panel {
	/// <summary>
	/// 主面板
	/// </summary>
	public class MainPanel : UIBase {

		/// <summary>
		/// 开始监听
		/// </summary>
		private Action mStartListener;

		public MainPanel () : base("ui/mainpanel") {
		}

		protected override void Init () {
			base.Init ();
			ResTransform.Find ("BtnStart").GetComponent<Button> ().onClick.AddListener (OnStartClick);
		}

		private void OnStartClick () {
			if (mStartListener != null) {
				mStartListener ();
			}
		}

		public void AddStartListener (Action listener) {
			mStartListener += listener;
		}

		public void RemoveStartListener (Action listener) {
			mStartListener -= listener;
		}

		public void Show () {
			ResGameObject.SetActive (true);
		}

		public void Close () {
			ResGameObject.SetActive (false);
		}
	}
}
