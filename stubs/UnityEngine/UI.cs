// Stand-in for the Unity engine's UI (not Unity itself): graphics keep their colour and text;
// nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public struct UIVertex { }

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		protected virtual void OnFillVBO(List<UIVertex> vbo) { }

		public virtual bool Raycast(Vector2 sp, Camera eventCamera) { return enabled; }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
	}
}
