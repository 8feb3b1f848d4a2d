/*
 * Test that builds two lanes side by side, with x in [-2,-1] and [1,2], starting from height -5.
 * Each LineTo continues from where the last one stopped. First come white segments from -5 through
 * -1, then 10 segments in blue on one lane and red on the other, then 40 segments with the colors
 * swapped.
 */
using UnityEngine;
using Play.Scene.Impl.Battle;

namespace Play.Test{
	//运行时编辑下，路面效果
	public class TestRoad:MonoBehaviour{
		public Material[] materials;
		public AnimationCurve curve;
		/// <summary>
		/// The context menu entry runs the same build again and adds a new pair of lanes each time.
		/// </summary>
		[ContextMenu("test")]
		void Start () {
			Material mat = Resources.Load<Material>("battle/road/white");
			Material mat1 = Resources.Load<Material>("battle/road/blue");
			Material mat2 = Resources.Load<Material>("battle/road/red");
			// Width 0.2 and 10 steps per segment, so each segment has 11 points.
			BattleLine line = new BattleLine(0.2f,10,-2,-1,-5);
			line.SetMaterial(BattleColor.white,mat);
			line.SetMaterial(BattleColor.blue,mat1);
			line.SetMaterial(BattleColor.red,mat2);

			BattleLine line2 = new BattleLine(0.2f,10,1,2,-5);
			line2.SetMaterial(BattleColor.white,mat);
			line2.SetMaterial(BattleColor.blue,mat1);
			line2.SetMaterial(BattleColor.red,mat2);
			line.LineTo(0,BattleColor.white);
			line2.LineTo(0,BattleColor.white);
			line.LineTo(10, BattleColor.blue);
			line2.LineTo(10,BattleColor.red);
			line.LineTo(50, BattleColor.red);
			line2.LineTo(50,BattleColor.blue);

		}
	}
}
