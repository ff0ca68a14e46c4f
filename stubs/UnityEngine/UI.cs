// Stand-in for Unity's UI and scene management (not Unity): nothing is drawn, the values are kept.
namespace UnityEngine.UI {
	public class Text : Component { public string text = ""; }
	public class Slider : Component { public float value; }
	public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement {
	// Global.cs only names this namespace; levels load through Application.LoadLevel.
	public static class SceneManager { }
}
