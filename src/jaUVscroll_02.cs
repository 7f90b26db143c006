/*
 * Scrolls the renderer's main texture vertically by elapsed time times scrollSpeed.
 */
using UnityEngine;

public class jaUVscroll_02 : MonoBehaviour {
	public float scrollSpeed = 0.25f;
	
	public void Start() {
		FixedUpdate();
	}
	
	public void FixedUpdate() {
		float offset = Time.time * scrollSpeed;
		// The U offset stays zero, so the texture moves only along V.
		renderer.material.mainTextureOffset = new Vector2(0, offset);
	}
}
