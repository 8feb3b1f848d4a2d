/*
 * Builds and keeps a chain of curved road segments for one lane, one segment per unit of height,
 * and answers position queries along it. LineTo appends segments upward from mToVertical. Each
 * segment is a quadratic Bezier that starts where the previous one ended and leaves along its
 * final direction, so the lane bends smoothly. deleteTo releases segments from the bottom.
 * SetMaterial must be called for each color before LineTo uses that color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Pool;

namespace Play.Scene.Impl.Battle{
	public class BattleLine{
		private const int RANDOM_MIN_VERTICAL = 1;
		private const int RANDOM_MAX_VERTICAL = 4;
		private float mWidth;
		private int mVertexCount;
		private float mLeft = -1;
		private float mRight = 1;
		private float mTargetVertical;
		/// <summary>
		/// Starts true so the first TargetPosition read computes the point; after that the cached
		/// point is reused until TargetVertical is assigned again, directly or through Move.
		/// </summary>
		private bool mIsTargetDirty = true;
		private Vector2 mTargetPosition;
		private Vector2 mForward = Vector2.up;
		/// <summary>
		/// End of the newest segment and start of the next; the constructor puts it at a random x
		/// in [mLeft, mRight] and y = startVertical.
		/// </summary>
		private Vector2 mStartPoint = Vector2.zero;
		private Dictionary<BattleColor,Material> mMaterials = new Dictionary<BattleColor, Material>(); 
		/// <summary>
		/// Key i holds the segment that rises from height i to i+1.
		/// </summary>
		private Dictionary<int, LineInfo> mLineInfos = new Dictionary<int, LineInfo>(10); 
		/// <summary>
		/// The keys held form the half-open range [mFromVertical, mToVertical); both start at
		/// startVertical, so a new line holds no segments.
		/// </summary>
		private int mFromVertical;
		private int mToVertical;

		public BattleLine(float width, int vertexCount, float left, float right, int startVertical){
			mWidth = width;
			mVertexCount = vertexCount;
			mLeft = left;
			mRight = right;
			mFromVertical = startVertical;
			mToVertical = startVertical;
			UpdatePoint();
		}
		private void UpdatePoint(){
			mStartPoint.x = UnityEngine.Random.Range(mLeft,mRight);
			mStartPoint.y = mFromVertical;
			mForward = Vector2.up;
		}
		public float Left{
			get{return mLeft;}
		}
		public float Right{
			get{return mRight;}
		}
		public int FromVertical{
			get{return mFromVertical;}
		}
		public int ToVertical{
			get{return mToVertical;}
		}
		public float TargetVertical{
			get{return mTargetVertical;}
			set{
				mTargetVertical = value;
				mIsTargetDirty = true;
			}
		}
		public LineInfo TargetLineInfo{
			get{return GetLineInfo(mTargetVertical);}
		}
		public Vector2 TargetPosition{
			get{
				if(mIsTargetDirty){
					LineInfo lineInfo = GetLineInfo(mTargetVertical);
					mTargetPosition = lineInfo.GetPosition(mTargetVertical);
					mIsTargetDirty = false;
				}
				return mTargetPosition;
			}
		}
		public int VertexCount{
			get{return mVertexCount;}
		}
		public void SetMaterial(BattleColor color, Material mat){
			mMaterials.Add(color,mat);
		}
		public Material GetMaterial(BattleColor type){
			return mMaterials[type];
		}
		public LineInfo GetLineInfo(float vertical){
			// The cast truncates toward zero, so 3.7 looks up segment 3; a height with no segment
			// throws KeyNotFoundException.
			return mLineInfos[(int)vertical];
		}
		public LineInfo GetLineInfo(int vertical){
			return mLineInfos[vertical];
		}
		public void Move(float distance){
			TargetVertical += distance;
		}
		public void deleteTo(int vertical){
			// Frees keys mFromVertical up to vertical-1: from 0, deleteTo(3) releases segments 0,
			// 1 and 2; every key in that range must exist or the indexer throws.
			if(mFromVertical >= vertical){
				return;
			}
			for(int i = mFromVertical; i < vertical; i ++){
				LineInfo line = mLineInfos[i];
				LineInfo.Release(line);
				mLineInfos.Remove(i);
			}
			mFromVertical = vertical;
		}
		public void LineTo(int vertical, BattleColor color){
			int i;
			// A vertical at or below mToVertical adds nothing and leaves mToVertical unchanged.
			for(i = mToVertical; i < vertical; i ++){
				Vector2 p0 = mStartPoint;
				Vector2 p1 = mStartPoint + GetForward(mForward);
				// The end point has a fresh random x and sits exactly on the next integer height.
				Vector2 p2 = new Vector2(UnityEngine.Random.Range(mLeft,mRight),i+1);
				LineInfo line = CreateLine(color);
				List<Vector2> points = line.Points;
				// Takes mVertexCount+1 samples so both ends are included; with mVertexCount 10, t
				// steps by 0.1 from 0 to 1.
				for(int j = 0; j <= mVertexCount; j ++){
					float t = 1.0f/mVertexCount*j;
					points.Add(CalculateBezierPoint(p0,p1,p2,t));
				}
				line.View.SetPoints(points);
				mLineInfos.Add(i,line);
				// The last chord becomes the next segment's starting tangent; this needs two
				// points, so mVertexCount must be at least 1.
				mForward = points[points.Count-1]-points[points.Count-2];
				mForward.Normalize();
				mStartPoint = points[points.Count-1];
			}
			mToVertical = i;
		}

		/// <summary>
		/// When forward.y is 0.5 or more, the control point ends up 0.5 above the start: (0.6,0.8)
		/// × 0.625 = (0.375,0.5), and straight up gives (0,0.5); below 0.5 the factor caps at 1.
		/// </summary>
		private Vector2 GetForward(Vector2 forward){
			// 为了不出现过小的直线段,起点到控制点坐标差的长度要比0.5f大
			return forward * Math.Min(1.0f,0.5f/forward.y);
		}
		private LineInfo CreateLine(BattleColor color){
			LineInfo line = LineInfo.Create(color);
			LineView view = line.View;
			view.SetMaterial(GetMaterial(color));
			view.Width = mWidth;
			return line;
		}
		//点的次序不能搞错
		private Vector2 CalculateBezierPoint(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
			float mt = 1.0f-t;
			float t2 = t*t;
			float mt2 = mt*mt;
			float mt3 = mt2*mt;
			float t3 = t2*t;
			return mt3*p0 + 3.0f * mt2 * t * p1 + 3.0f*mt*t2*p2 + t3*p3;
		}
		/// <summary>
		/// De Casteljau form of (1-t)²p0 + 2(1-t)t·p1 + t²p2: with t 0.5, p0 (0,0), p1 (0,0.5) and
		/// p2 (1,1), the lerps give (0,0.25) and (0.5,0.75), and the result is (0.25,0.5).
		/// </summary>
		private Vector2 CalculateBezierPoint(Vector2 p0, Vector2 p1, Vector2 p2, float t) {
			Vector2 p01 = Vector2.Lerp(p0,p1,t);
			Vector2 p12 = Vector2.Lerp(p1,p2,t);
			return Vector2.Lerp(p01,p12,t);
		}
		/// <summary>
		/// Nulls both maps, so any later call on this object throws NullReferenceException.
		/// </summary>
		public void Dispose(){
			foreach(var kv in mLineInfos){
				LineInfo.Release(kv.Value);
			}
			mLineInfos = null;
			mMaterials = null;
		}
	}
}
