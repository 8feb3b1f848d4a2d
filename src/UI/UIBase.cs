using UnityEngine;

namespace UI
{
	/// <summary>
	/// A UI object made from the prefab at resPath; Init runs once it is built.
	/// </summary>
	public class UIBase
	{
		public UIBase(string resPath)
		{
			ResGameObject = Object.Instantiate(Resources.Load<GameObject>(resPath));
			ResTransform = ResGameObject.transform;
			Init();
		}
		public GameObject ResGameObject { get; private set; }
		public Transform ResTransform { get; private set; }
		protected virtual void Init()
		{
		}
	}
}
