/*
 * Pools effect objects made from Resources prefabs, keyed by resource path. Create reuses a
 * released effect of that path and reactivates it, or else instantiates a new one. Release
 * deactivates the effect and keeps it, and the creator's Clean destroys waiting effects when the
 * pool is cleared.
 */
using Common.Pool;
using UnityEngine;

namespace Play.Effect{
	/// <summary>
	/// An effect made from the prefab at its path; released effects are hidden and kept per path
	/// for the next Create.
	/// </summary>
	public class EffectPlayer{
		/// <summary>
		/// One static pool serves every effect for the life of the program.
		/// </summary>
		private static Pool<string,EffectPlayer> POOL = new Pool<string, EffectPlayer>(new EffectPlayerCreator());
		public EffectPlayer(string resPath){
			ResPath = resPath;
			ResGameObject = GameObject.Instantiate(Resources.Load<GameObject>(resPath));
			ResTransform = ResGameObject.transform;
		}
		public string ResPath{get;private set;}
		public GameObject ResGameObject{get;private set;}
		public Transform ResTransform{get;private set;}
		/// <summary>
		/// Afterwards both properties are null, so a disposed effect must not be released or
		/// reused.
		/// </summary>
		public void Dispose(){
			GameObject.Destroy(ResGameObject);
			ResGameObject = null;
			ResTransform = null;
		}
		public static EffectPlayer Create(string resPath){
			return POOL.Create(resPath);
		}
		public static void Release(EffectPlayer player){
			// The key is the effect's own path, so it is handed back only to a Create for that
			// same path.
			POOL.Release(player.ResPath,player);
		}
	}
	public class EffectPlayerCreator:PoolItemCreator<string,EffectPlayer>{
		public override EffectPlayer Create(string key){
			return new EffectPlayer(key);
		}
		public override void Retain(string key,EffectPlayer value){
			value.ResGameObject.SetActive(true);
		}
		public override void Release(string key,EffectPlayer value){
			value.ResGameObject.SetActive(false);
		}
		public override void Clean(string key,EffectPlayer value){
			value.Dispose();
		}
	}
}
