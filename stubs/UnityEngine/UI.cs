// Stand-in for the Unity engine's UI components.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Toggle : Component {
		public bool isOn;
	}
}
