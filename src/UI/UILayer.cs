namespace UI
{
	/// <summary>
	/// The canvas's layers, from the back: 2 holds the panels, 4 the effects over them.
	/// </summary>
	public class UILayer
	{
		private static int[] LAYERS = new int[]{ 2, 4 };
		public static int[] GetLayers()
		{
			return LAYERS;
		}
		public static string GetLayerName(int layer)
		{
			return "Layer" + layer;
		}
	}
}
