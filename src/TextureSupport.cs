/*
 * Static helpers that emit one textured quad's four vertices inside a caller's GL.Begin(GL.QUADS)
 * and GL.End, turning a pixel rect measured from the screen's top-left into the 0-1 space that
 * GL.LoadOrtho sets up. Every helper emits bottom-left, top-left, top-right, then bottom-right,
 * and they differ in how the pixel rect and UV rect are read.
 */
using UnityEngine;

/// <summary>
/// <c>TextureSupport</c>.
/// </summary>
public class TextureSupport {
	public TextureSupport() {}
	
	/////////////////////////////////////////////////////////////////////////////
	//
	// テクスチャ描画支援関数
	//
	/////////////////////////////////////////////////////////////////////////////
	/**
	 * <summary>
	 * GraphicsDrawTexture
	 * </summary>
	 */
	static public void GraphicsDrawTexture( Rect pos, Rect uv) {
	
		// Here uv is an ordinary Rect with its origin at the texture's lower-left; pos
		// (296,0,728,66) on a 1024x768 screen spans x 296/1024 to 1 and y 702/768 to 1.
		pos.width = pos.x + pos.width;
		pos.height = pos.y + pos.height;
		
		// UVのwidth,heightをそれぞれ足しこむw
		uv.width = uv.x + uv.width;
		// After these two lines uv.y holds the top edge and uv.height the bottom edge in texture
		// space.
		uv.y = uv.y + uv.height;
		uv.height = uv.y - uv.height;	
		GL.TexCoord2(uv.x,uv.height);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.height ) / Screen.height , 0);
		GL.TexCoord2(uv.x,uv.y);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,uv.y);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,uv.height);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.height) / Screen.height , 0);
	}	
	
	/// <summary>
	/// Unlike GraphicsDrawTexture, uv is already given as edges measured from the texture's top: x
	/// left, y top, width right, height bottom, each flipped with 1 - v.
	/// </summary>
	static public void DrawTex( Rect pos, Rect uv ) {

		pos.width = pos.x + pos.width;
		pos.height = pos.y + pos.height;

		GL.TexCoord2(uv.x,1.0f - uv.height);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.height ) / Screen.height , 0);
		GL.TexCoord2(uv.x,1.0f - uv.y);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.y);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.height);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.height) / Screen.height , 0);
	}	

	static public void DrawTex( Rect pos, Rect uv, Color col ) {

		pos.width = pos.x + pos.width;
		pos.height = pos.y + pos.height;

		// Set once before the four vertices, so the whole quad is tinted by col.
		GL.Color ( col );
		GL.TexCoord2(uv.x,1.0f - uv.height);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.height ) / Screen.height , 0);
		GL.TexCoord2(uv.x,1.0f - uv.y);
		GL.Vertex3(pos.x / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.y);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.height);
		GL.Vertex3(pos.width / Screen.width,(Screen.height - pos.height) / Screen.height , 0);
	}	
	
	static public void DrawTex( Rect pos, Rect uv, Vector3 scale ) {

		// pos is scaled about its own centre and ps holds left, top, right and bottom edges; scale
		// 2 on a 100-wide rect at x 0 gives edges -50 and 150.
		Vector3 c = new Vector3( pos.x, pos.y, 0 );
		c.x += pos.width/2.0f;
		c.y += pos.height/2.0f;
		Rect ps = new Rect(
				c.x-pos.width*0.5f*scale.x,
				c.y-pos.height*0.5f*scale.y,
				c.x+pos.width*0.5f*scale.x,
				c.y+pos.height*0.5f*scale.y );
		GL.TexCoord2(uv.x,1.0f - uv.height);
		GL.Vertex3(ps.x / Screen.width,(Screen.height - ps.height ) / Screen.height , 0);
		GL.TexCoord2(uv.x,1.0f - uv.y);
		GL.Vertex3(ps.x / Screen.width,(Screen.height - ps.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.y);
		GL.Vertex3(ps.width / Screen.width,(Screen.height - ps.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.height);
		GL.Vertex3(ps.width / Screen.width,(Screen.height - ps.height) / Screen.height , 0);
	}	
	
	static public void DrawTexCenter( Rect pos, Rect uv ) {

		// pos.x and pos.y are the quad's centre here, not its top-left corner.
		Rect ps = new Rect(
				pos.x-pos.width*0.5f,
				pos.y-pos.height*0.5f,
				pos.x+pos.width*0.5f,
				pos.y+pos.height*0.5f );
		GL.TexCoord2(uv.x,1.0f - uv.height);
		GL.Vertex3(ps.x / Screen.width,(Screen.height - ps.height ) / Screen.height , 0);
		GL.TexCoord2(uv.x,1.0f - uv.y);
		GL.Vertex3(ps.x / Screen.width,(Screen.height - ps.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.y);
		GL.Vertex3(ps.width / Screen.width,(Screen.height - ps.y ) / Screen.height , 0);
		GL.TexCoord2(uv.width,1.0f - uv.height);
		GL.Vertex3(ps.width / Screen.width,(Screen.height - ps.height) / Screen.height , 0);
	}	
}
