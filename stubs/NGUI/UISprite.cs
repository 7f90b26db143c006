// Stand-in for NGUI's UISprite, outside code that no registry serves: the sprite name that the
// scripts set, and MakePixelPerfect, which sizes a sprite to its art in the atlas; there is no
// atlas here, so it leaves the size as it is.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
	public void MakePixelPerfect() {}
}
