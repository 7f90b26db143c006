/*
 * Shows a rotating cross-promotion banner at the top-right of the screen, opens that banner's link
 * when it is clicked, and goes dark once AdPurchase is called. Start fixes the running app in
 * apptype and, unless a purchase is already flagged, _AdStart sizes the banner from the screen and
 * picks the first index; Update then hit-tests clicks and swaps adno every adchange seconds. The
 * same adno and ad_pos feed two drawing paths: OnGUI through Graphics.DrawTexture, and Draw as GL
 * quads, reached only through the static PostRender that AdCamera calls after rendering.
 */
using UnityEngine;

public class CompanyAd : MonoBehaviour {
	/// <summary>
	/// Set in Start; PostRender and SetPosition reach the component only through it and do nothing
	/// while it is unset or destroyed.
	/// </summary>
	private static CompanyAd myObj;
	
	/// <summary>
	/// _AdStart overwrites this with 6 on small screens and 5 when resolution is 2; indices 0 to
	/// admax-1 choose both the UV rect and the link.
	/// </summary>
	private int admax = 5;
	private float adchange = 40.0f;
	
	public Texture ipad_tex;
	public Texture iphone_tex;

	public Material ipad_mat;
	public Material iphone_mat;

	private int oldadno = -1;

	/// <summary>
	/// Nonzero means the banner is live; 0 turns off OnGUI, Draw and CheckTouch, and Update forces
	/// it to 0 every frame once adpurchase is set.
	/// </summary>
	private int myad;
	private float adcounter;
	
	private int adno;
	
	public static bool adpurchase;
	private enum app_name {
		real_animal = 2,
		powerofcoin = 4,
		pig,
		whale,
	}
	private int apptype;
	
	/// <summary>
	/// 0 for widths up to 480, 1 above that, and 2 for screens at least 1024x768; 2 switches every
	/// draw to ipad_tex, ipad_mat and the *_paduv rects.
	/// </summary>
	private int resolution;
	
	private Rect ad_pos;
	
	//広告用テクスチャ
	private Rect skijump_uv = new Rect(0, 924.0f/1024.0f, 640.0f/1024.0f, 100.0f/1024.0f);
	/// <summary>
	/// Each rect is a banner's region as fractions of a 1024-pixel texture, with y at the lower
	/// edge; for example skijump_uv runs from 924/1024 up to 1.0, the top 100 pixel rows.
	/// </summary>
	private Rect skijump_paduv = new Rect(    0,   934.0f/  1024.0f,     728.0f/  1024.0f,   90.0f/1024.0f );
	private Rect pd_uv      = new Rect(0, 796.0f/1024.0f, 640.0f/1024.0f, 100.0f/1024.0f);
	private Rect pd_paduv   = new Rect(    0,   806.0f/  1024.0f, 728.0f/1024.0f,    90.0f/  1024.0f );
	private Rect rahd_uv    = new Rect(0, 668.0f/1024.0f, 640.0f/1024.0f, 100.0f/1024.0f);
	private Rect rahd_paduv = new Rect(    0,   678.0f/  1024.0f,     728.0f/  1024.0f,   90.0f/1024.0f );
	private Rect ndg_uv     = new Rect(0, 412.0f/1024.0f, 640.0f/1024.0f, 100.0f/1024.0f);
	private Rect ndg_paduv  = new Rect(    0,   550.0f/  1024.0f, 728.0f/1024.0f,    90.0f/  1024.0f );
	private Rect poc_uv     = new Rect(0, 284.0f/1024.0f, 640.0f/1024.0f, 100.0f/1024.0f);
	private Rect poc_paduv  = new Rect(    0,   422.0f/  1024.0f,     728.0f/  1024.0f,   90.0f/1024.0f );
	private Rect past_uv    = new Rect(0, 156.0f/1024.0f, 320.0f/1024.0f,  50.0f/1024.0f);
	private Rect past_paduv = new Rect(    0,   294.0f/  1024.0f,     728.0f/  1024.0f,   90.0f/1024.0f );
	
	//広告一覧URL、追加したアプリの広告がでる場所にURLを追加する
	//追加したときは必ずadmaxとURLの長さをあわせるように
	private string[] AnimalURL = {
				"http://iprope.example/animals_to_skijump.html", 
				"http://iprope.example/animals_to_pd.html",
				"http://iprope.example/animals_to_9dg.html",
				"http://iprope.example/animals_to_9dg.html", 
				"http://iprope.example/animals_to_coin.html", 
				"http://iprope.example/animals_to_pastcam.html", 
				};
		
	/// <summary>
	/// AdURLJump indexes this with adno for every apptype except real_animal, so it needs an entry
	/// for each index below admax.
	/// </summary>
	private string[] PocURL = {
				"http://iprope.example/coin_to_skijump.html", 
				"http://iprope.example/coin_to_pd.html", 
				"http://iprope.example/coin_to_animals.html", 
				"http://iprope.example/coin_to_9dg.html", 
				"http://iprope.example/coin_to_pastcam.html", 
				"http://iprope.example/coin_to_pastcam.html", 
				};

	//PutAdflg
	// bit0: パチンコパチスロ時の左下広告
	// bit2: スキージャンプの左上
	// bit3: スキージャンプの右上
	public static int putflg = 0x01;	//bit0:左下の広告
										//bit2:左上、bit3:右上 
   	public static bool touch_enable = true;
  
  	/// <summary>
  	/// Static and never cleared here, so a purchase flagged before Start keeps _AdStart from
  	/// running at all.
  	/// </summary>
  	public static void AdPurchase(){
		adpurchase = true;
	}
	
	/// <summary>
	/// Drawing and clicks test only zero against nonzero: 0 hides the banner and any other value
	/// shows it.
	/// </summary>
	public static void AdPut(int flg){
		putflg = flg;
	}

	/// <summary>
	/// _AdStart rebuilds ad_pos, so a position set before it runs is replaced by the top-right
	/// default.
	/// </summary>
	public static void SetPosition(int x,int y){
		if(myObj){
			//まだ表示していない時には使わないこと
			myObj.ad_pos.x = x;
			myObj.ad_pos.y = y;
		}
	}	
	
	public static void TouchEnable(bool flg){
		touch_enable = flg;
	}
	
	void _AdStart(){
		myad = 1;
		
		adcounter = 0.0f;
		
		ad_pos = new Rect(0, 0, 320, 50);
		admax = 6;

		resolution = 0;

		// Later checks override earlier ones: a 1024x768 screen first gets 640x100 here, then
		// 728x66 and resolution 2 below, and 2048x1536 doubles that to 1456x132.
		if(Screen.width > 480){
			ad_pos = new Rect(0, 0, 640, 100);	
			resolution = 1;
		}
	    if(Screen.width >= 1024 && Screen.height >= 768){
	        Debug.Log("iPad ad");
	        ad_pos = new Rect(0, 0, 728, 66);
	        resolution = 2;
			admax = 5;
	        if(Screen.width >= 2048 && Screen.height >= 1536){
	            Debug.Log("Retina");
				ad_pos.width  *= 2.0f;
				ad_pos.height *= 2.0f;
			}
		}
	    // Right-aligns the banner: on a 1024-wide screen x = 1024 - 728 = 296.
	    ad_pos.x += Screen.width - ad_pos.width;

		// A draw equal to apptype steps to the next index with wraparound; with admax 5 a draw of
		// 4 becomes 5 and wraps to 0.
		adno = Mathf.FloorToInt(Random.value * admax);
		if(adno == apptype){
			adno ++;
			if(adno >= admax)adno = 0;	
		}
	}
	//----------
	void Start () {
		// This one value removes the app's own banner from rotation and makes AdURLJump use
		// PocURL.
		apptype = (int)app_name.powerofcoin;
		
		myObj = gameObject.GetComponent( typeof(CompanyAd) ) as CompanyAd;

		myad = 0;
		
		if(adpurchase)return;

		_AdStart();
	}

	//----------
	void Update () {
		//クリックしたら枠があれば飛ぶ
		if(adpurchase) {
			myad = 0;
		}
		if(!adpurchase) {
			if(CheckTouch()){
				AdURLJump();
			}
		}

		//タイミング合わせて置換え	
		adcounter += Time.deltaTime;
		// The counter is reset rather than reduced by adchange, so any time past the interval is
		// dropped.
		if(adcounter >= adchange){
			adcounter = 0.0f;
	
			// Same rule as the first pick, and it also avoids repeating the previous banner. A
			// step that lands on apptype or the previous banner draws again.
			while(true){
				adno = Mathf.FloorToInt(Random.value * admax);
				if( (adno == oldadno) || adno == apptype){
					adno ++;
					if(adno >= admax)adno = 0;
					
					if( adno == apptype || adno == oldadno ) continue;
				}
				break;
			}
			oldadno = adno;
		}
	}
 
 
	//----------
	void OnGUI(){
		if(myad == 0)return;
		
		if(putflg == 0)return;
		
		var event_type = Event.current.type;
		if(event_type == EventType.Repaint ){
			switch(adno){
				// スキージャンプpico
				case 0:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, skijump_paduv, 0,0,0,0);
					}
					else{
						Graphics.DrawTexture(ad_pos, iphone_tex, skijump_uv, 0,0,0,0);
					}
				}
				break;
				//パズルダンジョン
				case 1:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, pd_paduv, 0,0,0,0);
					}
					else{				
						Graphics.DrawTexture(ad_pos, iphone_tex, pd_uv, 0,0,0,0);
					}
				}
				break;
				// ラッキーシャインHD
				case 2:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, rahd_paduv, 0,0,0,0);
					}
					else{				
						Graphics.DrawTexture(ad_pos, iphone_tex, rahd_uv, 0,0,0,0);
					}
				}
				break;
				//９DG
				case 3:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, ndg_paduv, 0,0,0,0);
					}
					else{				
						Graphics.DrawTexture(ad_pos, iphone_tex, ndg_uv, 0,0,0,0);
					}
				}
				break;
				//all in coin
				case 4:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, poc_paduv, 0,0,0,0);
					}
					else{				
						Graphics.DrawTexture(ad_pos, iphone_tex, poc_uv, 0,0,0,0);
					}
				}
				break;
				//all in coin ぱすて☆に夢中
				case 5:{
					if(resolution >= 2 ){
						Graphics.DrawTexture(ad_pos, ipad_tex, past_paduv, 0,0,0,0);
					}
					else{				
						Graphics.DrawTexture(ad_pos, iphone_tex, past_uv, 0,0,0,0);
					}
				}
				break;
			}
		}
	}
	
	//----------
	private void Draw() {
		// Emits the banner as one GL quad in 0-1 viewport space, relying on the ortho matrix
		// AdCamera loads; SetPass comes before GL.Begin so the chosen material is bound for the
		// quad.
		if(myad == 0)return;
		
		if(putflg == 0)return;

         if(resolution >= 2 ){
            ipad_mat.SetPass(0);
         }
		 else {
			iphone_mat.SetPass(0);
		 }
		GL.Begin(GL.QUADS);
		switch(adno){
			// スキージャンプpico
			case 0:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, skijump_paduv);
				}
				else{
					TextureSupport.GraphicsDrawTexture(ad_pos, skijump_uv);
				}
			}
			break;
			//パズルダンジョン
			case 1:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, pd_paduv);
				}
				else{				
					TextureSupport.GraphicsDrawTexture(ad_pos, pd_uv);
				}
			}
			break;
			// ラッキーシャイン
			case 2:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, rahd_paduv);
				}
				else{				
					TextureSupport.GraphicsDrawTexture(ad_pos, rahd_uv);
				}
			}
			break;
			//９DG
			case 3:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, ndg_paduv);
				}
				else{				
					TextureSupport.GraphicsDrawTexture(ad_pos, ndg_uv);
				}
			}
			break;
			//all in coin
			case 4:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, poc_paduv);
				}
				else{				
					TextureSupport.GraphicsDrawTexture(ad_pos, poc_uv);
				}
			}
			break;
			//all in coin ぱすて☆に夢中
			case 5:{
				if(resolution >= 2 ){
					TextureSupport.GraphicsDrawTexture(ad_pos, past_paduv);
				}
				else{				
					TextureSupport.GraphicsDrawTexture(ad_pos, past_uv);
				}
			}
			break;
		}
		GL.End();
	}
	
	//----------
	bool CheckTouch() {
		var result = false;
		
		if(myad == 0)return false;

		if(putflg == 0)return false;

		if(!touch_enable)return false;

		if(Input.GetButtonDown("Fire1")) {
			var touch = Input.mousePosition;
			// Input.mousePosition counts y up from the bottom while ad_pos counts down from the
			// top; on a 768-high screen a click at y 740 becomes 28, inside a 66-high banner at y
			// 0.
			touch.y = Screen.height - touch.y;
			if(ad_pos.x <= touch.x && (ad_pos.x + ad_pos.width) >= touch.x) {
				if(ad_pos.y <= touch.y && (ad_pos.y + ad_pos.height) >= touch.y) {
					result = true;
				}
			}
		}
		
		return result;
	}
	
	private void AdURLJump(){
		// Only real_animal reads AnimalURL; every other apptype, including values outside the
		// enum, opens PocURL at adno.
		if(apptype == (int)app_name.real_animal){
			Application.OpenURL(AnimalURL[adno]);
		}
		else if(apptype == (int)app_name.powerofcoin)
		{
			Application.OpenURL(PocURL[adno]);		
		}
		else if(apptype == (int)app_name.pig)
		{
			Application.OpenURL(PocURL[adno]);	
		}
		else if(apptype == (int)app_name.whale)
		{
			Application.OpenURL(PocURL[adno]);	
		}
		else{
			Application.OpenURL(PocURL[adno]);	
		}
	}

	public static void PostRender() {
		if(myObj)myObj.Draw();
	}
}
