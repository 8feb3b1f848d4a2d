using UnityEngine;

namespace UI
{
	public class UIManager
	{
		private static UIManager mInstance;
		private UIManager()
		{
		}
		public static UIManager Instance {
			get {
				if (mInstance == null) {
					mInstance = new UIManager ();
				}
				return mInstance;
			}
		}
		/// <summary>
		/// Puts the UI on that layer of the canvas.
		/// </summary>
		public void AddUI(UIBase ui, int layer)
		{
			ui.ResTransform.SetParent(UICanvasManager.Instance.GetUILayer(layer), false);
		}
		/// <summary>
		/// Takes the UI off the canvas, and destroys it when dispose is set.
		/// </summary>
		public void RemoveUI(UIBase ui, bool dispose)
		{
			ui.ResTransform.SetParent(null, false);
			if (dispose) {
				Object.Destroy(ui.ResGameObject);
			}
		}
	}
}
