// Stand-in for the NGUI plug-in's widgets (UIWidget, UISprite, UILabel): a small working replacement
// that keeps the colour, sprite name and text the game sets, without drawing anything.
using UnityEngine;

public class UIWidget : MonoBehaviour {

	public Color color = Color.white;
}

public class UISprite : UIWidget {

	public string spriteName;
}

public class UILabel : UIWidget {

	public string text;
}
