/*
 * The player marker: a prefab instance whose sprite, trail and particle system all share the
 * battle color set on it. SetColor maps blue and red to fixed colors and every other color to
 * white. It then writes that color to all three components.
 */
using UnityEngine;

namespace Play.Scene.Impl.Battle{
	public class ScenePlayer{
		private const float DEFAULT_SPEED = 10.0f;
		private readonly Color BLUE_COLOR = BattleUtil.GetHexColor("0D019CFF");
		private readonly Color RED_COLOR = BattleUtil.GetHexColor("BA0000FF");
		private readonly Color WHITE_COLOR = BattleUtil.GetHexColor("ffffffff");

		private BattleColor mColor;

		// 性能优化将组件提到临时变量中
		private SpriteRenderer mRenderer;
		private TrailRenderer mTrail;
		private ParticleSystem mParticle;
		/// <summary>
		/// MainModule is a struct, but its setters write through to the particle system, so the
		/// cached copy still works.
		/// </summary>
		private ParticleSystem.MainModule mParticleMainModule;
		public ScenePlayer(){
			//生成GameObject
			ResGameObject = GameObject.Instantiate(Resources.Load<GameObject>("battle/player"));
			ResTransform = ResGameObject.transform;
			Speed = DEFAULT_SPEED;
			// Find returns null when the prefab lacks the child, and GetComponent on that null
			// then throws.
			mRenderer = ResTransform.Find("Circle").GetComponent<SpriteRenderer>();
			mTrail = ResTransform.Find("Trail").GetComponent<TrailRenderer>();
			mParticle = ResTransform.Find("Particle").GetComponent<ParticleSystem>();
			mParticleMainModule = mParticle.main;
		}
		public GameObject ResGameObject{get;private set;}
		public Transform ResTransform{get;private set;}
		/// <summary>
		/// Only the constructor assigns Speed, so it stays at DEFAULT_SPEED.
		/// </summary>
		public float Speed{get; private set;}
		public Vector2 Position{
			get{
				return ResTransform.position;
			}
			set{
				ResTransform.position = value;
			}
		}
		public void SetColor(BattleColor color){
			// mColor starts at the enum's default value, so a first call with that value returns
			// without touching the components.
			if(mColor == color){
				return;
			}
			mColor = color;
			if(mColor == BattleColor.blue){
				UpdateColor(BLUE_COLOR);
			}else if(mColor == BattleColor.red){
				UpdateColor(RED_COLOR);
			}else{
				UpdateColor(WHITE_COLOR);
			}
		}
		private void UpdateColor(Color color){
			mRenderer.color = color;
			mTrail.startColor = color;
			mTrail.endColor = color;
			mParticleMainModule.startColor = color;
		}
		public void EnableTrail(bool enable){
			mTrail.gameObject.SetActive(enable);
		}
		public void Dispose(){
			GameObject.Destroy(ResGameObject);
			ResGameObject = null;
			ResTransform = null;
		}
	}
}
