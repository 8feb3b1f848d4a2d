/*
 * Static battle helpers: mapping a line color to its opposing color and to the colors it may pass
 * over, parsing RRGGBBAA hex strings into Unity colors, and showing a timed effect.
 */
using System;
using Play.Effect;
using Common.Manager;
using UnityEngine;

namespace Play.Scene.Impl.Battle{
	public class BattleUtil{
		//颜色不同的线段都可以从白色的线段路过
		private static BattleColor[] BLUE_PASSABLE_COLORS = new BattleColor[2]{BattleColor.blue,BattleColor.white};
		private static BattleColor[] RED_PASSABLE_COLORS = new BattleColor[2]{BattleColor.red,BattleColor.white};
		public BattleUtil(){}
		/// <summary>
		/// Only blue and red are mapped, each to the other; any other color throws.
		/// </summary>
		public static BattleColor GetObstracleColor(BattleColor color){
			if(color == BattleColor.blue){
				return BattleColor.red;
			}else if(color == BattleColor.red){
				return BattleColor.blue;
			}
			throw new Exception("不支持的LineType");
		}
		/// <summary>
		/// Returns the shared static array, so a caller that edits it changes every later result.
		/// </summary>
		public static BattleColor[] GetPassableColors(BattleColor color){
			if(color == BattleColor.blue){
				return BLUE_PASSABLE_COLORS;
			}else if(color == BattleColor.red){
				return RED_PASSABLE_COLORS;
			}
			throw new Exception("不支持的LineType");
		}
		/// <summary>
		/// Reads pairs as red, green, blue, alpha: "ffffffff" gives 255 for each, so the result is
		/// Color(1,1,1,1); fewer than 8 characters makes Substring throw, and a pair that fails to
		/// parse leaves its channel at 0.
		/// </summary>
		public static Color GetHexColor(string hex){
			byte a = 0;//透明
			byte r = 0;
			byte g = 0;
			byte b = 0;
			byte.TryParse(hex.Substring(0,2),System.Globalization.NumberStyles.HexNumber,null,out r);
			byte.TryParse(hex.Substring(2,2),System.Globalization.NumberStyles.HexNumber,null,out g);
			byte.TryParse(hex.Substring(4,2),System.Globalization.NumberStyles.HexNumber,null,out b);
			byte.TryParse(hex.Substring(6,2),System.Globalization.NumberStyles.HexNumber,null,out a);
			return new Color(r/255.0f,g/255.0f,b/255.0f,a/255.0f);
		}
		/// <summary>
		/// The effect is released by the timeout callback, and the caller gets no handle to it.
		/// </summary>
		public static void ShowEffect(string resPath,Vector3 position,float time){
			EffectPlayer player = EffectPlayer.Create(resPath);
			player.ResTransform.position = position;
			CoroutineManager.Instance.SetTimeOut(time,()=>{
				EffectPlayer.Release(player);
			});
		}
	}
}
