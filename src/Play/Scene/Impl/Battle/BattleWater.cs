/*
 * Pooled water object, keyed by color. Create takes an instance from that color's pool, building
 * one from the waterblue prefab for blueWater and from the waterred prefab for any other color.
 * BattleWarterCreate activates the object on retain, hides it on release and destroys it on clean.
 */
using Common.Pool;
using UnityEngine;

namespace Play.Scene.Impl.Battle{
	public class BattleWater{
		private static Pool<BattleColor,BattleWater> POOL = new Pool<BattleColor, BattleWater>(new BattleWarterCreate());
		public BattleWater(BattleColor color){
			Color = color;
			if(Color == BattleColor.blueWater){
				ResGameObject = GameObject.Instantiate(Resources.Load<GameObject>("battle/waterblue"));
			}else{
				ResGameObject = GameObject.Instantiate(Resources.Load<GameObject>("battle/waterred"));
			}
			ResTransform = ResGameObject.transform;
			Vertical = 0;
		}
		public BattleColor Color{get;set;}
		public GameObject ResGameObject{get;private set;}
		public Transform ResTransform{get;private set;}
		/// <summary>
		/// Only a new instance starts at 0; a reused one keeps its last value until SetVertical.
		/// </summary>
		public int Vertical{get;private set;}
		public void SetVertical(int vertical){
			Vertical = vertical;
			// World x and z stay 0, and the height equals vertical.
			ResTransform.position = new Vector3(0,vertical,0);
		}
		public void Dispose(){
			GameObject.Destroy(ResGameObject);
			ResGameObject = null;
			ResTransform = null;
		}
		public static BattleWater Create(BattleColor type){
			return POOL.Create(type);
		}
		public static void Release(BattleWater water){
			// The object is filed under its current Color, whose setter is public, so changing
			// Color after Create moves the object into that color's pool.
			POOL.Release(water.Color,water);
		}
	}
	public class BattleWarterCreate:PoolItemCreator<BattleColor,BattleWater>{
		public override BattleWater Create(BattleColor key){
			return new BattleWater(key);
		}
		public override void Retain(BattleColor key,BattleWater value){
			value.ResGameObject.SetActive(true);
		}
		public override void Release(BattleColor key,BattleWater value){
			value.ResGameObject.SetActive(false);
		}
		public override void Clean(BattleColor key,BattleWater value){
			value.Dispose();
		}
	}
}
