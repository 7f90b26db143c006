/*
 * Rotates banners cut from one shared texture, kept as a single instance: the first copy to wake
 * becomes instance and later copies destroy their game object. Other scripts configure it only
 * through static setters that dereference instance, so an Awake must have run first. Update
 * changes m_AdIndex every m_AdInterval seconds while skipping listed indices, OnGUI draws that
 * index's strip at m_TexPos, and a click inside m_TexPos opens the matching m_URL_Tbl entry.
 */
using UnityEngine;
using System.Collections.Generic;

// =============================================================================
// MelletiaAdBase
// =============================================================================
public class MelletiaAdBase : MonoBehaviour {
	//----------
	Texture tex = null;
	string[] m_URL_Tbl = null;
	bool m_Enable = false;
	bool m_PutFlg = false;
	int m_AdNum = 0;
	float m_AdTim = 0.0f;
	int m_AdIndex = 0;
	int m_OldIndex = 0;
	float m_AdInterval = 40.0f;
	/// <summary>
	/// m_Size is only stored; drawing and hit-testing read m_TexPos, which stays empty until SetPos
	/// and SetSize fill it.
	/// </summary>
	Vector2 m_Size = new Vector2( 480.0f, 60.0f );
	Vector2 m_TexSize = new Vector2( 640.0f, 100.0f );
	/// <summary>
	/// Pixel pitch between banner strips stacked down from the texture's top; each strip is
	/// m_TexSize pixels.
	/// </summary>
	int m_TexSeparate = 128;
	List<int> m_ExclusionIdx = null;
	private static	MelletiaAdBase	instance	= null ;
	Rect m_TexPos;
	Vector2 m_Pos;
	//----------
	public static void		SetEnable()				{ instance.m_Enable = true; }
	public static void		SetDisable()			{ instance.m_Enable = false; }
	public static void		Draw( bool flg )		{ instance.m_PutFlg = flg; }
	public static void		SetTexture( Texture tex )	{ instance.tex = tex; }
	public static void		SetAdNum( int num )		{ instance.m_AdNum = num; }
	public static void		SetURL( string[] url )	{ instance.m_URL_Tbl = url; }
	public static void		AddExclusion( int index ){ instance.m_ExclusionIdx.Add( index ); }
	public static void		SetPos( Vector2 pos )						{ instance.m_Pos = pos; instance.m_TexPos.x = pos.x; instance.m_TexPos.y = pos.y;	}
	public static void		SetSize( Vector2 size )						{ instance.m_Size = size; instance.m_TexPos.width = size.x; instance.m_TexPos.height = size.y; }

	//----------
	void Awake () {
		if( instance == null ) {
			m_Enable = true;
			m_PutFlg = false;
			m_ExclusionIdx = new List<int>();
			instance	= this ;
		}
		else {
			//-----------------------------
			// 二重生成防止
			//-----------------------------
			Destroy( this.gameObject ) ;
		}	
	}
	//----------
	void Start () {
		m_AdTim = 0.0f;
		// -1 lets the first rotation pick any index; m_AdIndex stays 0 until the first interval
		// has passed.
		m_OldIndex = -1;
	}
	
	//----------
	void Update () {
		if( !m_Enable )return;

		//------
		// タッチイベント
		//------
		if( m_PutFlg ) {
			if( CheckTouch() ) {
				AdJump();
			}
		}

		// 広告タイミング
		m_AdTim += Time.deltaTime;
		if( m_AdTim >= m_AdInterval ) {
			m_AdTim = 0.0f;
			
			// 広告インデックスチェンジ
			var no = 0;
			while( true ) {
				no = Mathf.FloorToInt( Random.value * m_AdNum );
				if( ( no == m_OldIndex ) || IsExclusion( no ) ){
					no ++;
					if( no >= m_AdNum )no = 0;
					// After a step, only the exclusion list is rechecked; landing on an excluded
					// index draws again.
					if( IsExclusion( no ) ) continue;
				}
				break;
			}
			m_OldIndex = no;
			m_AdIndex = no;
			Debug.Log( "ad index : " + m_AdIndex );
		}
	}
	
	//----------
	void OnGUI(){
		if( !m_Enable )return;
		if( !m_PutFlg )return;
		
		var event_type = Event.current.type;
		if( event_type == EventType.Repaint ) {
			Graphics.DrawTexture( m_TexPos, tex, GetTextureRect( m_AdIndex ), 0, 0, 0, 0 );		
		}
	}
	//----------
	bool IsExclusion( int no ) {
		var ret = false;
		foreach( var item in m_ExclusionIdx ) {
			if( no == item ){
				ret = true;
				break;
			}
		}
		return ret;
	}
	//----------
	bool CheckTouch() {
		bool ret = false;
		if( !m_Enable ) {
			return ret;
		}
		if( Input.GetButtonDown("Fire1") ) {
			var touch = Input.mousePosition;
			touch.y = Screen.height - touch.y;
			if( m_TexPos.x <= touch.x && ( m_TexPos.x + m_TexPos.width ) >= touch.x ) {
				if( m_TexPos.y <= touch.y && ( m_TexPos.y + m_TexPos.height ) >= touch.y ) {
					ret = true;
				}
			}
		}
		return ret;
	}
	//----------
	void AdJump() {
		// With no table set a click does nothing; otherwise the table needs an entry for every
		// index below m_AdNum.
		if( m_URL_Tbl == null ) {
			return;
		}
		Application.OpenURL( m_URL_Tbl[ m_AdIndex ] );
	}
	//----------
	Rect GetTextureRect( int index ) {
		var uv_x = 0.0f;
		var uv_y = 0.0f;
		var uv_w = m_TexSize.x / tex.width;
		var uv_h = m_TexSize.y / tex.height;
		// On a 1024-high texture, index 1 gives uv_y = 1 - (128 + 100)/1024 = 796/1024 with height
		// 100/1024, the second strip from the top; tex must be set before the first draw.
		float max_y = (float)m_TexSeparate / tex.height;
		uv_y = index * max_y + m_TexSize.y / tex.height; 
		uv_y = 1.0f - uv_y;
		var result = new Rect( uv_x, uv_y, uv_w, uv_h );	
		return result;
	}
}
