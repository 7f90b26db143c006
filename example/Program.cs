// The host's part, as Unity would play a scene: builds the GameObjects it would hold with the
// project's components, fills their fields with blank placeholder art, and sends the engine's
// messages by name, frame by frame. It prints headings (==) and what it reads back from the
// scripts; every other line comes from the engine's stand-in: what a person would see or hear.
using System;
using UnityEngine;

class Program {
	static void Main() {
		Screen.width = 1136;
		Screen.height = 640;
		// A fixed seed makes the random banner picks, and so this run's printout, the same every
		// time.
		UnityEngine.Random.InitState(1);

		Console.WriteLine("== The scene starts on a 1136 x 640 screen");
		Host.AddCompanyAd();
		Host.Add("AdCamera", typeof(AdCamera));
		Host.Add("MelletiaAd", typeof(MelletiaAdBase));
		Host.Add("Sea", typeof(Renderer), typeof(jaUVscroll)).GetComponent<Renderer>().material = new Material { name = "sea" };
		Host.Add("GameCenterFriend", typeof(iOSGameCenterFriend));
		Host.AddSoundManage();
		Host.Add("ShopManage", typeof(ShopManage), typeof(GoogleIABManager));

		// Awake comes before the MelletiaAdBase setup calls and Start after them, the same order
		// the tests use.
		Host.Send("Awake");
		MelletiaAdBase.SetTexture(new Texture { name = "melletia_tex", width = 1024, height = 1024 });
		MelletiaAdBase.SetAdNum(3);
		MelletiaAdBase.SetURL(new[] { "http://melletia.example/0", "http://melletia.example/1", "http://melletia.example/2" });
		MelletiaAdBase.AddExclusion(1);
		MelletiaAdBase.SetPos(new Vector2(0, 540));
		MelletiaAdBase.SetSize(new Vector2(480, 60));
		MelletiaAdBase.Draw(true);
		Host.Send("Start");
		Host.Frame(1.0f / 30.0f);

		Console.WriteLine("== A tap on the banner, top right");
		// On a 640-high screen a tap at y 620 is 20 pixels from the top, inside the banner drawn
		// from x 1136 - 640 = 496.
		Host.Tap(1000, 620);
		Host.Frame(1.0f / 30.0f);

		Console.WriteLine("== 40 seconds later both banners change");
		// A single 40 s frame reaches the change interval of both banners.
		Host.Frame(40.0f);

		Console.WriteLine("== Sea texture offset: " + GameObject.Find("Sea").GetComponent<Renderer>().material.mainTextureOffset.x);
		Console.WriteLine("== Game Center picks friends a and b");
		iOSGameCenterFriend.selectFriendFinished += ids => Console.WriteLine("friends: " + string.Join(" ", ids));
		// The message stands in for Game Center's native callback; the handler above prints the
		// ids split from "a,b".
		GameObject.Find("GameCenterFriend").SendMessage("selectFriendDidFinish", "a,b");

		Console.WriteLine("== Buying the extra stage (the billing stand-in answers unpaid)");
		ShopManage.RequestBuy(ShopManage.eItem.ExtraStage);
		while (!ShopManage.ExecBuy()) Host.Frame(1.0f / 30.0f);
		Console.WriteLine("bought: " + ShopManage.GetBuyResult());

		Console.WriteLine("== The jump dialog, answered yes");
		ShopManage.RequestDialog();
		Host.Frame(1.0f / 30.0f);
		Host.Frame(1.0f / 30.0f);
		// Answer stands in for the person tapping yes; the loop below runs frames until ExecDialog
		// reports the outcome.
		com.dalvador.KiwiActivity.s_Inst.Answer(true);
		while (!ShopManage.ExecDialog()) Host.Frame(1.0f / 30.0f);
		Console.WriteLine("dialog: " + ShopManage.GetDialogResult());

		Console.WriteLine("== Stage 2-2 cleared, with the banner bought away; the player holds the mouse to skip");
		CompanyAd.AdPurchase();
		MelletiaAdBase.SetDisable();
		// Stage number 10 splits into chapter 10 / 9 = 1 and stage 10 % 9 = 1, shown as 2-2.
		CGameManage.SetStageNo(10);
		ResultMenu result = new ResultMenu();
		result.Open(1200, 3, 45, 1500, 1000, 2, true, false, true, true, true, false);
		// GetMouseButton(0) stays true every frame from here on.
		Input.mouseHeld = true;
		while (!result.IsAnmEnd()) {
			Host.Frame(1.0f / 30.0f);
			result.Exec();
		}
		// Digits reads each sprite group highest digit first; a hidden digit adds nothing.
		Console.WriteLine("chapter " + Host.Digits("Chap_", 2) + " stage " + Host.Digit("Chap_Stage")
			+ ", items " + Host.Digits("Item_", 2) + ", time " + Host.Digits("Time_", 3) + ", score " + Host.Digits("ScoreG_", 5)
			+ ", time bonus " + Host.Digits("ScoreT_", 5) + ", total " + Host.Digits("ScoreA_", 5) + ", high score " + Host.Digits("ScoreH_", 5));
		Console.WriteLine("== The player clicks Next");
		// OnClick on the button named Result_Next records the press, and the Exec below reads it.
		GameObject.Find("Result_Next").SendMessage("OnClick");
		result.Exec();
		Console.WriteLine("result: " + result.GetResult());
		result.Dispose();
	}
}
