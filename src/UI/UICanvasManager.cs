/*
 * Singleton that builds the persistent UI root on first access and manages its layers and input
 * lock. Construction order matters: the container comes first because the event system and canvas
 * are parented to it. The layers come last because they are parented to the canvas. Each UILayer
 * id gets a full-screen RectTransform, and per-key lock counts disable the canvas raycaster while
 * any key is held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	public class UICanvasManager
	{
		public const int UI_WIDTH = 540;
		public const int UI_HEIGHT = 960;
		private static UICanvasManager mInstance;
		private bool mIsLock;
		private Dictionary<int,RectTransform> mLayerMap = new Dictionary<int, RectTransform>();
		private Dictionary<string, int> mLockMapping = new Dictionary<string, int>();
		private UICanvasManager()
		{
			InitContainer();
			InitEventSystem();
			InitCanvas();
			InitUI();
		}
		public static UICanvasManager Instance {
			get {
				if (mInstance == null) {
					mInstance = new UICanvasManager ();
				}
				return mInstance;
			}
		}
		public GameObject UIContainer { get; private set; }
		public GameObject UIEventSystem { get; private set; }
		public StandaloneInputModule InputModule { get; private set; }
		public GameObject UICanvasGameObject { get; private set; }
		public Canvas UICanvas { get; private set; }
		public GraphicRaycaster Raycaster { get; private set; }
		private void InitContainer()
		{
			UIContainer = new GameObject("UIContainer");
			UIContainer.transform.position = new Vector3(10000,10000,10000);
			// Keeps the container and everything under it across scene loads.
			Object.DontDestroyOnLoad(UIContainer);
		}
		private void InitEventSystem()
		{
			UIEventSystem = new GameObject("EventSystem");
			UIEventSystem.transform.SetParent(UIContainer.transform,false);
			// BaseInputModule requires an EventSystem, so Unity adds one to this object along with
			// the module.
			InputModule = UIEventSystem.AddComponent<StandaloneInputModule>();
			InputModule.ActivateModule();
		}
		private void InitCanvas()
		{
			UICanvasGameObject = new GameObject("UICanvas",typeof(RectTransform));
			UICanvasGameObject.transform.SetParent(UIContainer.transform);
			// Layer 5 is Unity's built-in UI layer.
			UICanvasGameObject.layer = 5;
			UICanvas = UICanvasGameObject.AddComponent<Canvas>();
			UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
			CanvasScaler scaler = UICanvasGameObject.AddComponent<CanvasScaler>();
			scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			scaler.referenceResolution = new Vector2(UI_WIDTH, UI_HEIGHT);
			scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
			// 0 matches width, so scale = screen width / 540; a 1080 by 2340 screen gives scale 2
			// and a 540 by 1170 canvas.
			scaler.matchWidthOrHeight = 0f;
			Raycaster = UICanvasGameObject.AddComponent<GraphicRaycaster>();
		}
		private void InitUI ()
		{
			int[] layers = UILayer.GetLayers ();
			for (int i = 0; i < layers.Length; i++) {
				RectTransform trans = CreateTransform (UILayer.GetLayerName (layers [i]));
				// Dictionary.Add throws if UILayer returns the same id twice.
				mLayerMap.Add (layers [i], trans);
			}
		}
		public float UIWidth{
			get{
				// Both UIWidth and UIHeight read layer 2, which must exist or GetUILayer throws
				// KeyNotFoundException.
				return GetUILayer(2).rect.width;
			}
		}
		public float UIHeight{
			get{ 
				return GetUILayer(2).rect.height;
			}
		}
		public float CanvasWidth{
			get{
				return (UICanvasGameObject.transform as RectTransform).rect.width;
			}
		}
		public float CanvasHeight{
			get{
				return (UICanvasGameObject.transform as RectTransform).rect.height;
			}
		}
		public RectTransform GetUILayer (int layer)
		{
			return mLayerMap[layer]; 
		}
		public bool IsPointerOverGameObject(){
			// -1 is the input module's left-mouse pointer id.
			return InputModule.IsPointerOverGameObject(-1);
		}
		/// <summary>
		/// Counts are kept per key: two Lock("a") calls need two UnLock("a") calls before the key
		/// is dropped and input can come back.
		/// </summary>
		public void Lock(string key){
			if(mLockMapping.ContainsKey(key)){
				mLockMapping[key] = (mLockMapping[key]+1);
			}else{
				mLockMapping.Add(key,1);
			}
			UpdateLock();
		}
		public void UnLock(string key){
			// A key that holds no lock is ignored.
			if(mLockMapping.ContainsKey(key)){
				int count = mLockMapping[key];
				count --;
				if(count <= 0){
					mLockMapping.Remove(key);
				}else{
					mLockMapping[key] = count;
				}
				UpdateLock();
			}
		}
		/// <summary>
		/// mIsLock starts false, matching a raycaster that is enabled when added; the raycaster is
		/// written only when the locked state flips.
		/// </summary>
		private void UpdateLock(){
			bool isLock = mLockMapping.Count > 0;
			if(isLock == mIsLock){
				return;
			}
			Raycaster.enabled = !isLock;
			mIsLock = isLock;
		}
		private RectTransform CreateTransform (string name)
		{
			GameObject go = new GameObject(name,typeof(RectTransform));
			go.layer = 5;
			RectTransform uiTransform = go.transform as RectTransform;
			uiTransform.SetParent(UICanvasGameObject.transform,false);
			// Anchors from 0 to 1 with zero offsets make the layer fill the canvas, and the pivot
			// sits at the bottom-left.
			uiTransform.anchorMin = Vector2.zero;
			uiTransform.anchorMax = Vector2.one;
			uiTransform.pivot = Vector2.zero;
			uiTransform.offsetMax = Vector2.zero;
			uiTransform.offsetMin = Vector2.zero;
			return uiTransform;
		}
	}
}
