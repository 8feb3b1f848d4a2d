/*
 * One road segment: its color, a pooled LineView and a pooled point list, plus lookup of the point
 * at a given height. LineInfo itself is built new each time. Release returns the view and the list
 * to their pools, and the list pool clears each list on return.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Pool;

namespace Play.Scene.Impl.Battle{
	public class LineInfo{
		private static Pool<List<Vector2>> mPool = new Pool<List<Vector2>>(new Vector2ListCreator());
		public LineInfo(BattleColor color){
			Color = color;
			View = LineView.Create();
			Points = CreateVectorList();
		}
		public LineView View{get;private set;}
		public List<Vector2> Points{get;private set;}
		public BattleColor Color{get;private set;}
		/// <summary>
		/// Interpolates by height on the first chord whose end lies above vertical: with p0.y 2.0,
		/// p1.y 2.1 and vertical 2.05, scale is 0.5 and the chord midpoint is returned. Points must
		/// rise in y; a height below the first point clamps to that point through Lerp, a height at
		/// or above the last y returns the last point, and an empty list throws.
		/// </summary>
		public Vector2 GetPosition(float vertical){
			//找到满足条件的线段
			int size = Points.Count-1;
			for(int i = 0; i < size; i ++){
				Vector2 p0 = Points[i];
				Vector2 p1 = Points[i+1];
				if(vertical < p1.y){
					//找到满足条件的点
					float scale = (vertical-p0.y)/(p1.y-p0.y);
					return Vector2.Lerp(p0,p1,scale);
				}
			}
			return Points[size];
		}

		public void Dispose(){
			LineView.Release(View);
			ReleaseVector2List(Points);
			View = null;
			Points = null;
		}
		public static LineInfo Create(BattleColor color){
			return new LineInfo(color);
		}
		public static void Release(LineInfo info){
			info.Dispose();
		}

		private static List<Vector2> CreateVectorList(){
			return mPool.Create();
		}
		private static void ReleaseVector2List(List<Vector2> list){
			mPool.Release(list);
		}
	}
	public class Vector2ListCreator:PoolItemCreator<List<Vector2>>{
		public override List<Vector2> Create(){
			return new List<Vector2>(10);
		}
		public override void Retain(List<Vector2> item){}
		public override void Release(List<Vector2> item){
			// Clearing here means every list taken from the pool starts empty.
			item.Clear();
		}
		public override void Clean(List<Vector2> item){}
	}
}
