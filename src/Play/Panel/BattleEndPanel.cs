/*
 * The end panel, built from its prefab. The constructor fills the score and best-score texts and
 * the new-best mark, and Init wires the quit button to the quit listeners. Show parents it on
 * canvas layer 2; Close takes it off and destroys it.
 */
using System;
using UnityEngine.UI;
using UI;

namespace Play.Panel {
	/// <summary>
	/// 结束面板: the run's score, the best score and whether the run made it.
	/// </summary>
	public class BattleEndPanel : UIBase {

		/// <summary>
		/// 退出监听
		/// </summary>
		private Action mQuitListener;

		/// <summary>
		/// The base constructor runs Init first, so the quit button is wired before the texts are
		/// set.
		/// </summary>
		public BattleEndPanel (int score, bool isBestScore) : base("ui/battleendpanel") {
			ResTransform.Find ("TxtScore").GetComponent<Text> ().text = score.ToString ();
			// Shows the stored best score at the time the panel is built. For a new best to appear
			// here, LocalStore.BestScore must be updated before construction.
			ResTransform.Find ("TxtBestScore").GetComponent<Text> ().text = LocalStore.BestScore.ToString ();
			ResTransform.Find ("NewBest").gameObject.SetActive (isBestScore);
		}

		protected override void Init () {
			base.Init ();
			ResTransform.Find ("BtnQuit").GetComponent<Button> ().onClick.AddListener (OnQuitClick);
		}

		private void OnQuitClick () {
			if (mQuitListener != null) {
				mQuitListener ();
			}
		}

		public void AddQuitListener (Action listener) {
			mQuitListener += listener;
		}

		public void RemoveQuitListener (Action listener) {
			mQuitListener -= listener;
		}

		public void Show () {
			UIManager.Instance.AddUI (this, 2);
		}

		public void Close () {
			UIManager.Instance.RemoveUI (this, true);
		}
	}
}
