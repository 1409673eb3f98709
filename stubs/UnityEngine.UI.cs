// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: only the members that src/ calls, plus
// Button.onClick, which the host sets to what the button's onClick calls in the scene.
using System;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
		public Action onClick;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}
