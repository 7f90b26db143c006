using UnityEngine;

// =============================================================================
// Class AdCamera 
// =============================================================================
public class AdCamera : MonoBehaviour {
	//----------
	void Start() {
	}
	//----------
	void Update () {
	
	}
	//----------
	// After the camera renders: the banner's quad in the 0-1 viewport units of TextureSupport.
	void OnPostRender() {
		GL.PushMatrix();
		GL.LoadOrtho();
		CompanyAd.PostRender();
		GL.PopMatrix();
	}
}
