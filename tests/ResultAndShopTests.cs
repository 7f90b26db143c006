/*
 * Exercises save data, the stage digit helper, the result screen and the shop through scenes built
 * on SceneTest, which resets engine, save and purchase state before each test. Tests start
 * components by sending Awake and Start, step them with Exec or Host.Frame, and then check
 * displayed digits, which objects GameObject.Find can see, and lines printed to the console. The
 * shop test also reads PlayerPrefs.json to confirm that an unlock was stored.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTests : SceneTest {
	[Fact]
	public void KeepsIntsBoolsAndStringsAndSavesThem() {
		// Unset keys fall back to the given default, or to 0, false and an empty string when none
		// is passed. Once a value is stored it wins over the default, so 3 is read even when 7 is
		// passed.
		Assert.Equal(0, SaveDataManage.GetInt("level"));
		Assert.Equal(7, SaveDataManage.GetInt("level", 7));
		Assert.True(SaveDataManage.GetBool("sound", true));
		Assert.Equal("", SaveDataManage.GetString("player"));
		SaveDataManage.SetInt("level", 3);
		SaveDataManage.SetBool("sound", false);
		SaveDataManage.SetString("player", "kiwi");
		Assert.Equal(3, SaveDataManage.GetInt("level", 7));
		Assert.False(SaveDataManage.GetBool("sound", true));
		Assert.Equal("kiwi", SaveDataManage.GetString("player"));
		Assert.True(SaveDataManage.HasKey("player"));
		// Save writes the store as JSON to PlayerPrefs.json in the working directory, so the file
		// text holds the key and value pair.
		SaveDataManage.Save();
		Assert.Contains("\"player\":\"kiwi\"", File.ReadAllText("PlayerPrefs.json"));
		// After DeleteAll no key remains, and GetBool without a default reads false rather than
		// the earlier stored value.
		SaveDataManage.DeleteAll();
		Assert.False(SaveDataManage.HasKey("level"));
		Assert.False(SaveDataManage.GetBool("sound"));
	}
}

public class StageSelectUtilTests : SceneTest {
	[Fact]
	public void SetNumberShowsADigitOrHidesTheSprite() {
		UISprite spr = Host.Add("Digit", typeof(UISprite)).GetComponent<UISprite>();
		// Ten and minus one are outside a single digit and hide the sprite; seven shows it and
		// picks the sprite whose name ends in that digit.
		StageSelectUtil.SetNumber(spr, 10);
		Assert.False(spr.gameObject.activeSelf);
		StageSelectUtil.SetNumber(spr, 7);
		Assert.True(spr.gameObject.activeSelf);
		Assert.Equal("kiwi_StageNumS7", spr.spriteName);
		StageSelectUtil.SetNumber(spr, -1);
		Assert.False(spr.gameObject.activeSelf);
	}
}

public class ResultMenuTests : SceneTest {
	/// <summary>
	/// Dispose tears the menu down before the base clears the scene; tests also dispose it
	/// themselves, so it is disposed twice.
	/// </summary>
	ResultMenu mMenu = new ResultMenu();

	public override void Dispose() {
		mMenu.Dispose();
		base.Dispose();
	}

	/// <summary>
	/// GameObject.Find does not return inactive objects, so this checks visibility.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void CountsUpTheScoresShowsMedalsAndTakesTheChosenButton() {
		Host.AddSoundManage();
		Start();
		// Stage number 10 is expected to show as chapter 2, stage 2, and stage 0 later shows as
		// chapter 1, stage 1.
		CGameManage.SetStageNo(10);
		mMenu.Open(120, 3, 45, 150, 100, 2, true, true, true, true, false, true);
		Assert.Equal(new[] { "2", "2", "3", "45", "0", "0", "0", "100" }, new[] { Host.Digits("Chap_", 2), Host.Digit("Chap_Stage"),
			Host.Digits("Item_", 2), Host.Digits("Time_", 3), Host.Digits("ScoreG_", 5), Host.Digits("ScoreT_", 5), Host.Digits("ScoreA_", 5), Host.Digits("ScoreH_", 5) });
		Assert.False(Shown("New_Score") || Shown("New_Time") || Shown("Medal_Bronze"));

		int frames = 0, counting = 0;
		Transform bronze = GameObject.Find("ResultMenu").transform.Find("Medal_Bronze");
		Transform new_time = GameObject.Find("ResultMenu").transform.Find("New_Time");
		float bronze_start = 0;
		bool pulsed = false;
		// Each Exec is one frame, and the checks fix the count-up order: the game score stays 0
		// for 29 frames, the bonus starts only at a game score of 120, the total only at a bonus
		// of 30, and each marker appears only after what it depends on.
		while (!mMenu.IsAnmEnd()) {
			mMenu.Exec();
			frames++;
			int game = int.Parse(Host.Digits("ScoreG_", 5)), bonus = int.Parse(Host.Digits("ScoreT_", 5)), total = int.Parse(Host.Digits("ScoreA_", 5));
			if (frames < 30) Assert.Equal(0, game);
			if (game > 0 && game < 120) counting++;
			Assert.True(bonus == 0 || game == 120);
			Assert.True(total == 0 || bonus == 30);
			Assert.True(!Shown("New_Time") || game == 120);
			Assert.True(!Shown("New_Score") || Host.Digits("ScoreH_", 5) == "150");
			Assert.True(!Shown("Medal_Silver") || Shown("Medal_Bronze"));
			// Captures the bronze medal's scale on its first visible frame; it should start above
			// 1 and settle at exactly 1.
			if (bronze_start == 0 && Shown("Medal_Bronze")) bronze_start = bronze.localScale.x;
			pulsed |= new_time.localScale.x > 1.0f;
			Assert.True(frames < 1000);
		}
		// More than ten frames with a partial game score show that it counts up rather than
		// jumping.
		Assert.True(counting > 10);
		Assert.Equal(new[] { "120", "30", "150", "150" }, new[] { Host.Digits("ScoreG_", 5), Host.Digits("ScoreT_", 5), Host.Digits("ScoreA_", 5), Host.Digits("ScoreH_", 5) });
		Assert.True(Shown("New_Score") && Shown("New_Time") && Shown("Medal_Silver") && !Shown("Medal_Gold"));
		Assert.True(bronze_start > 1.0f && pulsed);
		Assert.Equal(1.0f, bronze.localScale.x);
		Assert.True(Lines().Count(l => l == "PlayOneShot se28") >= 3 + 2);

		Assert.True(Shown("Result_Select") && Shown("Result_Retry") && Shown("Result_Challenge") && !Shown("Result_Next"));
		// An Exec without a click selects nothing; the SendMessage click is picked up on the next
		// Exec.
		mMenu.Exec();
		Assert.False(mMenu.IsSelect());
		GameObject.Find("Result_Challenge").SendMessage("OnClick");
		mMenu.Exec();
		Assert.True(mMenu.IsSelect());
		Assert.Equal(ResultMenu.eResult.Challenge, mMenu.GetResult());
		mMenu.Dispose();
		Assert.False(Shown("ResultMenu") || Shown("ResultSelectMenu"));
	}

	[Fact]
	public void HeldMouseSkipsAndOnlyTheOfferedButtonsCount() {
		CGameManage.SetStageNo(0);
		mMenu.Open(50, 0, 10, 50, 900, 0, false, false, false, false, true, false);
		// With the mouse held, the animation ends within 20 frames, skipping the count-up.
		Input.mouseHeld = true;
		int frames = 0;
		while (!mMenu.IsAnmEnd()) {
			mMenu.Exec();
			Assert.True(++frames < 20);
		}
		Assert.Equal(new[] { "1", "1", "0", "50", "0", "50", "900" }, new[] { Host.Digits("Chap_", 2), Host.Digit("Chap_Stage"),
			Host.Digits("Item_", 2), Host.Digits("ScoreG_", 5), Host.Digits("ScoreT_", 5), Host.Digits("ScoreA_", 5), Host.Digits("ScoreH_", 5) });
		Assert.False(Shown("New_Score") || Shown("New_Time") || Shown("Medal_Bronze"));
		// With these flags only the Next button is offered, and clicking it yields NextStage.
		Assert.False(Shown("Result_Retry") || Shown("Result_Select") || Shown("Result_Challenge"));

		GameObject.Find("Result_Next").SendMessage("OnClick");
		mMenu.Exec();
		Assert.Equal(ResultMenu.eResult.NextStage, mMenu.GetResult());
		mMenu.Dispose();
	}
}

public class ShopTests : SceneTest {
	static void OpenShop() {
		Host.Add("ShopManage", typeof(ShopManage), typeof(GoogleIABManager));
		Start();
	}

	static bool[] Unlocks() {
		return new[] { GlobalDataManage.IsFullGame(), GlobalDataManage.CheckExtraStageOpen(), GlobalDataManage.CheckCostumeEnable(3) };
	}

	[Fact]
	public void OwnedProductsUnlockAtStartAndAreSaved() {
		GoogleIAB.testSetOwned("kiwi_fullgame", "kiwi_extrastage", "kiwi_costume3");
		OpenShop();
		Host.Frame(0.1f);
		Assert.Equal(new[] { true, true, true }, Unlocks());
		Assert.Contains("\"Costume3\":1", File.ReadAllText("PlayerPrefs.json"));
	}

	[Fact]
	public void UnpaidPurchaseFailsAndUnlocksNothing() {
		OpenShop();
		// Before the first frame the shop refuses to buy. None and Max are rejected as items, and
		// while a purchase is pending, a second purchase or a dialog is refused.
		Assert.False(ShopManage.RequestBuy(ShopManage.eItem.ExtraStage));
		Host.Frame(0.1f);
		Assert.False(ShopManage.RequestBuy(ShopManage.eItem.None));
		Assert.False(ShopManage.RequestBuy(ShopManage.eItem.Max));
		Assert.True(ShopManage.RequestBuy(ShopManage.eItem.ExtraStage));
		Assert.False(ShopManage.RequestBuy(ShopManage.eItem.FullGame));
		Assert.False(ShopManage.RequestDialog());
		int frames = 0;
		// The purchase settles only after three or more frames; with no payment set up the result
		// is false and nothing unlocks.
		while (!ShopManage.ExecBuy()) {
			Host.Frame(0.1f);
			Assert.True(++frames < 100);
		}
		Assert.True(frames >= 3);
		Assert.False(ShopManage.GetBuyResult());
		Assert.Equal(new[] { false, false, false }, Unlocks());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AnOwnedOrPaidPurchaseSucceeds(bool owned) {
		// Owning the product and a payment set to succeed both lead to a successful buy within
		// five frames.
		if (owned) GoogleIAB.testSetOwned("kiwi_costume3");
		else GoogleIAB.testPayNext(true);
		OpenShop();
		Host.Frame(0.1f);
		ShopManage.RequestBuy(ShopManage.eItem.Costume3);
		for (int i = 0; i < 5; i++) Host.Frame(0.1f);
		Assert.True(ShopManage.ExecBuy());
		Assert.True(ShopManage.GetBuyResult());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DialogFollowsThePersonsAnswer(bool yes) {
		OpenShop();
		Host.Frame(0.1f);
		// An open dialog blocks purchases and prints a yes/no line. ExecDialog stays false until
		// the answer arrives, then turns true two frames later and carries that answer.
		Assert.True(ShopManage.RequestDialog());
		Assert.False(ShopManage.RequestBuy(ShopManage.eItem.FullGame));
		for (int i = 0; i < 5; i++) Host.Frame(0.1f);
		Assert.Contains("Dialog Jump for ShopManage: yes / no", Lines());
		Assert.False(ShopManage.ExecDialog());
		com.dalvador.KiwiActivity.s_Inst.Answer(yes);
		Host.Frame(0.1f);
		Host.Frame(0.1f);
		Assert.True(ShopManage.ExecDialog());
		Assert.Equal(yes, ShopManage.GetDialogResult());
	}
}
