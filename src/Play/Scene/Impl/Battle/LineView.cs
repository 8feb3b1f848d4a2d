/*
 * Pooled wrapper around a LineRenderer on its own GameObject, drawn in world space without
 * shadows. Create and Release go through a static pool whose creator shows the object on retain,
 * hides it on release and destroys it on clean. SetPoints copies a segment's points into the
 * renderer.
 */
using System;
using System.Collections.Generic;
using Common.Pool;
using UnityEngine;

namespace Play.Scene.Impl.Battle{
	public class LineView{
		private static Pool<LineView> mPool = new Pool<LineView>(new LineViewCreator());
		private LineRenderer mRenderer;
		private float mWidth;

		public LineView(){
			///生成GameObject
			ResGameObject = new GameObject("LineView");
			ResTransform = ResGameObject.transform;
			mRenderer = ResGameObject.AddComponent<LineRenderer>();
			mRenderer.allowOcclusionWhenDynamic = false;
			mRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mRenderer.useWorldSpace = true;
			mRenderer.receiveShadows = false;
			// The line faces along the transform's Z axis, not toward the camera.
			mRenderer.alignment = LineAlignment.TransformZ;
			// mWidth starts at 0, so this assignment passes the change check and sets the renderer
			// widths.
			Width = 1;
		}
		public GameObject ResGameObject{get;private set;}
		public Transform ResTransform{get;private set;}
		public float Width{
			get{
				return mWidth;
			}
			set{
				// Skips the renderer write when the new width is within 0.0001 of the current one.
				if(Math.Abs(mWidth-value) <= 0.0001){
					return;
				}
				mWidth = value;
				mRenderer.startWidth = mWidth;
				mRenderer.endWidth = mWidth;
			}
		}
		public void SetMaterial(Material mat){
			mRenderer.sharedMaterial = mat;
		}
		public void SetPoints(List<Vector2> points){
			// Two extra slots hold copies of the last point, so 11 points give 13 positions; each
			// Vector2 is widened with z = 0.
			mRenderer.positionCount = points.Count + 2;
			for(int i = 0; i < points.Count; i++){
				mRenderer.SetPosition(i,points[i]);
			}
			//为了实现靠近终点的位置变形效果,在此复制最后一个点
			Vector2 p = points[points.Count-1];
			for(int i = 0; i < 2; i ++){
				mRenderer.SetPosition(points.Count+i,p);
			}
		}
		public void Dispose(){
			GameObject.Destroy(ResGameObject);
			ResGameObject = null;
			ResTransform = null;
		}
		public static LineView Create(){
			return mPool.Create();
		}
		public static void Release(LineView view){
			mPool.Release(view);
		}
	}
	public class LineViewCreator:PoolItemCreator<LineView>{
		public override LineView Create(){
			return new LineView();
		}
		public override void Retain(LineView item){
			item.ResGameObject.SetActive(true);
		}
		public override void Release(LineView item){
			item.ResGameObject.SetActive(false);
		}
		public override void Clean(LineView item){
			item.Dispose();
		}
	}
}
