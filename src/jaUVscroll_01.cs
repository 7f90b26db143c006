/*
 * Scrolls the renderer's main texture horizontally by elapsed time times scrollSpeed.
 */
using UnityEngine;

public class jaUVscroll_01 : MonoBehaviour {
	public float scrollSpeed = 0.25f;
	
	public void Start() {
		FixedUpdate();
	}
	
	public void FixedUpdate() {
		float offset = Time.time * scrollSpeed;
		// The V offset stays zero, so the texture moves only along U.
		renderer.material.mainTextureOffset = new Vector2(offset, 0);
	}
}
