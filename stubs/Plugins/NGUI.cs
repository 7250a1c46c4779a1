// Stand-in for the NGUI widgets the status bar uses: a label holding its text and a sprite;
// nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
}
