// The host's part, as Unity would play a scene: builds the GameObjects it would hold with the
// project's components, fills their fields with blank placeholder art, and sends the engine's
// messages by name, frame by frame. Every line below the headings comes from the engine's
// stand-in: what a person would see or hear.
using System;
using System.Collections.Generic;
using UnityEngine;

class Program {
	static readonly List<GameObject> sScene = new List<GameObject>();

	static GameObject Add(string name, params Type[] components) {
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		sScene.Add(go);
		return go;
	}

	static void Send(string message) {
		foreach (GameObject go in sScene.ToArray()) if (go) go.SendMessage(message);
	}

	static void Frame(float delta_time) {
		Time.deltaTime = delta_time;
		Time.time += delta_time;
		Send("Update");
		Send("FixedUpdate");
		Event.current.type = EventType.Repaint;
		Send("OnGUI");
		Send("OnPostRender");
		Input.buttonDown = null;
	}

	static string Digit(string name) {
		GameObject go = GameObject.Find(name);
		return go ? go.GetComponent<UISprite>().spriteName.Substring("kiwi_StageNumS".Length) : "";
	}

	static string Digits(string name_body, int num) {
		string text = "";
		for (int i = num - 1; i >= 0; i--) text += Digit(name_body + i);
		return text;
	}

	static void Main() {
		Screen.width = 1136;
		Screen.height = 640;
		UnityEngine.Random.InitState(1);

		Console.WriteLine("== The scene starts on a 1136 x 640 screen");
		CompanyAd ad = Add("CompanyAd", typeof(CompanyAd)).GetComponent<CompanyAd>();
		ad.ipad_tex = new Texture { name = "ipad_tex", width = 1024, height = 1024 };
		ad.iphone_tex = new Texture { name = "iphone_tex", width = 1024, height = 1024 };
		ad.ipad_mat = new Material { name = "ipad_mat" };
		ad.iphone_mat = new Material { name = "iphone_mat" };
		Add("AdCamera", typeof(AdCamera));
		Add("MelletiaAd", typeof(MelletiaAdBase));
		Add("Sea", typeof(Renderer), typeof(jaUVscroll)).GetComponent<Renderer>().material = new Material { name = "sea" };
		Add("GameCenterFriend", typeof(iOSGameCenterFriend));
		CSoundManage sound = Add("SoundManage", typeof(AudioSource), typeof(CSoundManage)).GetComponent<CSoundManage>();
		sound.gpSeClip = new AudioClip[29];
		for (int i = 0; i < sound.gpSeClip.Length; i++) sound.gpSeClip[i] = new AudioClip { name = "se" + i };
		Add("ShopManage", typeof(ShopManage), typeof(GoogleIABManager));

		Send("Awake");
		MelletiaAdBase.SetTexture(new Texture { name = "melletia_tex", width = 1024, height = 1024 });
		MelletiaAdBase.SetAdNum(3);
		MelletiaAdBase.SetURL(new[] { "http://melletia.example/0", "http://melletia.example/1", "http://melletia.example/2" });
		MelletiaAdBase.AddExclusion(1);
		MelletiaAdBase.SetPos(new Vector2(0, 540));
		MelletiaAdBase.SetSize(new Vector2(480, 60));
		MelletiaAdBase.Draw(true);
		Send("Start");
		Frame(1.0f / 30.0f);

		Console.WriteLine("== A tap on the banner, top right");
		Input.buttonDown = "Fire1";
		Input.mousePosition = new Vector3(1000, 620, 0);
		Frame(1.0f / 30.0f);

		Console.WriteLine("== 40 seconds later both banners change");
		Frame(40.0f);

		Console.WriteLine("== Sea texture offset: " + GameObject.Find("Sea").GetComponent<Renderer>().material.mainTextureOffset.x);
		Console.WriteLine("== Game Center picks friends a and b");
		iOSGameCenterFriend.selectFriendFinished += ids => Console.WriteLine("friends: " + string.Join(" ", ids));
		GameObject.Find("GameCenterFriend").SendMessage("selectFriendDidFinish", "a,b");

		Console.WriteLine("== Buying the extra stage (the billing stand-in answers unpaid)");
		ShopManage.RequestBuy(ShopManage.eItem.ExtraStage);
		while (!ShopManage.ExecBuy()) Frame(1.0f / 30.0f);
		Console.WriteLine("bought: " + ShopManage.GetBuyResult());

		Console.WriteLine("== The jump dialog, answered yes");
		ShopManage.RequestDialog();
		Frame(1.0f / 30.0f);
		Frame(1.0f / 30.0f);
		com.dalvador.KiwiActivity.s_Inst.Answer(true);
		while (!ShopManage.ExecDialog()) Frame(1.0f / 30.0f);
		Console.WriteLine("dialog: " + ShopManage.GetDialogResult());

		Console.WriteLine("== Stage 2-2 cleared, with the banner bought away; the player holds the mouse to skip");
		CompanyAd.AdPurchase();
		MelletiaAdBase.SetDisable();
		CGameManage.SetStageNo(10);
		ResultMenu result = new ResultMenu();
		result.Open(1200, 3, 45, 1500, 1000, 2, true, false, true, true, true, false);
		Input.mouseHeld = true;
		while (!result.IsAnmEnd()) {
			Frame(1.0f / 30.0f);
			result.Exec();
		}
		Console.WriteLine("chapter " + Digits("Chap_", 2) + " stage " + Digit("Chap_Stage")
			+ ", items " + Digits("Item_", 2) + ", time " + Digits("Time_", 3) + ", score " + Digits("ScoreG_", 5)
			+ ", time bonus " + Digits("ScoreT_", 5) + ", total " + Digits("ScoreA_", 5) + ", high score " + Digits("ScoreH_", 5));
		Console.WriteLine("== The player clicks Next");
		GameObject.Find("Result_Next").SendMessage("OnClick");
		result.Exec();
		Console.WriteLine("result: " + result.GetResult());
		result.Dispose();
	}
}
