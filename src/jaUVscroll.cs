/*
 * Scrolls the renderer's main texture diagonally, both offsets equal to elapsed time times
 * scrollSpeed.
 */
using UnityEngine;

public class jaUVscroll : MonoBehaviour {
	public float scrollSpeed = 0.25f;
	
	public void Start() {
		FixedUpdate();
	}
	
	public void FixedUpdate() {
		// Example: at 4 seconds, speed 0.25 gives offset 1.
		float offset = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2(offset, offset);
	}
}
