using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CompanyAdTests : SceneTest {
	/// <summary>
	/// Indexed by banner number; entry 4 is null, matching the banner that the rotation test shows
	/// is never drawn.
	/// </summary>
	static readonly string[] POC_URL = { "coin_to_skijump", "coin_to_pd", "coin_to_animals", "coin_to_9dg", null, "coin_to_pastcam" };

	static float[] Numbers(string text) {
		// Pulls every signed decimal out of a printed line: "(496, 0, 640, 100)" gives 496, 0,
		// 640, 100.
		return Regex.Matches(text, @"-?[\d.]+").Select(m => float.Parse(m.Value)).ToArray();
	}

	// Each banner's strip top on the pad's atlas, then on the phone's.
	static readonly int[] STRIP_TOP = { 934, 806, 678, 550, 422, 294, 924, 796, 668, 412, 284, 156 };

	// The banner drawn this frame.
	int DrawnBanner() {
		// Takes the one DrawTexture line, keeps the part after " uv " and reads its second number,
		// the strip's v origin.
		float v = Numbers(Lines().Single(l => l.StartsWith("DrawTexture")).Split(" uv ")[1])[1];
		// The v origin times 1024 is a strip top from STRIP_TOP. The pad's six come first and the
		// phone's next, so modulo 6 gives the same banner number on both: 0.912109375 is 934,
		// which gives 0, and 924 gives 6 % 6 = 0.
		return Array.IndexOf(STRIP_TOP, (int)Math.Round(v * 1024)) % 6;
	}

	// A banner started on a screen of that size, drawn once.
	static void StartAd(int width, int height) {
		Screen.width = width;
		Screen.height = height;
		Host.AddCompanyAd();
		Start();
		// One 0.1 s frame sends Update, OnGUI and OnPostRender once, so exactly one DrawTexture
		// line is printed.
		Host.Frame(0.1f);
	}

	static bool Shown(string line) {
		// Drawing, opening a URL and GL vertices are everything a person could see or trigger, so
		// asserting none of these proves the banner is fully gone.
		return line.StartsWith("DrawTexture") || line.StartsWith("OpenURL") || line.StartsWith("GL.Vertex3");
	}

	[Theory]
	[InlineData(320, 480, "iphone_tex (0, 0, 320, 50)")]
	[InlineData(1136, 640, "iphone_tex (496, 0, 640, 100)")]
	[InlineData(1024, 768, "ipad_tex (296, 0, 728, 66)")]
	[InlineData(2048, 1536, "ipad_tex (592, 0, 1456, 132)")]
	public void SetsUpForTheScreenRightAligned(int width, int height, string drawn) {
		// The rectangle is right-aligned: x is the screen width minus the banner width, as in 1136
		// - 640 = 496 and 2048 - 1456 = 592. A 320-wide screen gives a full-width banner at x 0.
		StartAd(width, height);
		Assert.StartsWith("DrawTexture " + drawn + " uv ", Lines().Single(l => l.StartsWith("DrawTexture")));
	}

	// Never the game's own banner (4); from the second change on, never the one before.
	[Theory]
	[InlineData(1136, 640, 6)]
	[InlineData(1024, 768, 5)]
	public void ChangesBannerEvery40Seconds(int width, int height, int banners) {
		var seen = new HashSet<int>();
		for (int seed = 0; seed < 20; seed++) {
			Host.Clear();
			UnityEngine.Random.InitState(seed);
			// Reseeding per run varies the random picks, while the same seed still gives the same
			// sequence.
			StartAd(width, height);
			int banner = DrawnBanner();
			// After 0.1 + 39 = 39.1 s, still short of 40, the banner must not have changed.
			Host.Frame(39.0f);
			Assert.Equal(banner, DrawnBanner());
			for (int i = 0; i < 20; i++) {
				Assert.NotEqual(4, banner);
				seen.Add(banner);
				Host.Frame(40.0f);
				int next = DrawnBanner();
				// The first change (i = 0) may land on the starting banner again; every later
				// change must differ from the one before.
				if (i > 0) Assert.NotEqual(banner, next);
				banner = next;
			}
		}
		// Over 20 seeds the set seen must be exactly the available banners without 4: {0, 1, 2, 3,
		// 5} on the phone's six and {0, 1, 2, 3} on the pad's five.
		Assert.Equal(Enumerable.Range(0, banners).Where(i => i != 4), seen.OrderBy(i => i));
	}

	[Fact]
	public void TapOpensTheCurrentBannersUrlWhileTouchIsEnabled() {
		StartAd(1136, 640);
		string url = "OpenURL http://iprope.example/" + POC_URL[DrawnBanner()] + ".html";
		// Unity's mouse y counts from the bottom, so 640 - 620 = 20 lies in the banner's rows 0 to
		// 100, and x 1000 lies right of 496.
		Host.Tap(1000, 620);
		Host.Frame(0.1f);
		Assert.Contains(url, Lines());
		// x 400 is left of the banner's edge at 496, so no URL opens.
		Host.Tap(400, 620);
		Host.Frame(0.1f);
		Assert.DoesNotContain(Lines(), l => l.StartsWith("OpenURL"));

		// While touch is disabled, a tap on the banner does nothing; re-enabling restores the same
		// URL.
		CompanyAd.TouchEnable(false);
		Host.Tap(1000, 620);
		Host.Frame(0.1f);
		Assert.DoesNotContain(Lines(), l => l.StartsWith("OpenURL"));
		CompanyAd.TouchEnable(true);
		Host.Tap(1000, 620);
		Host.Frame(0.1f);
		Assert.Contains(url, Lines());

		// After moving the banner to (0, 300), it draws at rows 300 to 400, and the tap's y of 300
		// lands at 640 - 300 = 340, inside it.
		CompanyAd.SetPosition(0, 300);
		Host.Tap(100, 300);
		Host.Frame(0.1f);
		string[] lines = Lines();
		Assert.Contains(url, lines);
		Assert.Contains(lines, l => l.StartsWith("DrawTexture iphone_tex (0, 300, 640, 100)"));
	}

	[Fact]
	public void AdPutZeroHidesAndAdPurchaseRemovesTheBanner() {
		Host.AddCompanyAd();
		Host.Add("AdCamera", typeof(AdCamera));
		Start();
		// AdPut(0) hides the banner, so neither drawing nor the tap gets through; AdPut(1) brings
		// the drawing back.
		CompanyAd.AdPut(0);
		Host.Tap(100, 470);
		Host.Frame(0.1f);
		Assert.DoesNotContain(Lines(), Shown);
		CompanyAd.AdPut(1);
		Host.Frame(0.1f);
		Assert.Contains(Lines(), l => l.StartsWith("DrawTexture"));
		// After AdPurchase the tap and the drawing stay absent even though no AdPut(0) was given.
		CompanyAd.AdPurchase();
		Host.Tap(100, 470);
		Host.Frame(0.1f);
		Assert.DoesNotContain(Lines(), Shown);
	}

	[Theory]
	[InlineData(320, 480, "iphone_mat")]
	[InlineData(1024, 768, "ipad_mat")]
	public void PostRenderEmitsTheBannersQuad(int width, int height, string material) {
		Screen.width = width;
		Screen.height = height;
		Host.AddCompanyAd();
		Host.Add("AdCamera", typeof(AdCamera));
		// Before Start, OnPostRender emits no vertices.
		Host.Send("OnPostRender");
		Assert.DoesNotContain(Lines(), l => l.StartsWith("GL.Vertex3"));

		Start();
		Host.Frame(0.1f);
		string[] lines = Lines();
		string[] drawn = lines.Single(l => l.StartsWith("DrawTexture")).Split(" uv ");
		float[] pos = Numbers(drawn[0]), uv = Numbers(drawn[1]);
		// The DrawTexture rectangle, which counts pixels from the top, is turned into 0..1 ortho
		// coordinates from the bottom. On 320 x 480 the rectangle (0, 0, 320, 50) gives left 0,
		// right 1, bottom 430 / 480 and top 1.
		float left = pos[0] / width, right = (pos[0] + pos[2]) / width;
		float bottom = (height - (pos[1] + pos[3])) / height, top = (height - pos[1]) / height;
		// The expected vertex order is bottom-left, top-left, top-right, bottom-right, with v
		// rising from the strip's origin to origin plus height. GL.Begin 7 is the stub's QUADS
		// value.
		Assert.Equal(new[] {
			"GL.PushMatrix", "GL.LoadOrtho", "SetPass " + material + " 0", "GL.Begin 7",
			Vertex(left, bottom, uv[0], uv[1]), Vertex(left, top, uv[0], uv[1] + uv[3]),
			Vertex(right, top, uv[0] + uv[2], uv[1] + uv[3]), Vertex(right, bottom, uv[0] + uv[2], uv[1]),
			"GL.End", "GL.PopMatrix" }, lines.SkipWhile(l => l != "GL.PushMatrix"));

		// After AdPurchase, later frames emit no vertices.
		CompanyAd.AdPurchase();
		Host.Frame(0.1f);
		Assert.DoesNotContain(Lines(), l => l.StartsWith("GL.Vertex3"));
	}
}

public class MelletiaAdBaseTests : SceneTest {
	/// <summary>
	/// Awake comes before the static setters and Start after them; the example uses the same order.
	/// </summary>
	static void SetUp(int ad_num, params int[] exclusions) {
		Host.Add("MelletiaAd", typeof(MelletiaAdBase));
		Host.Send("Awake");
		MelletiaAdBase.SetTexture(new Texture { name = "melletia_tex", width = 1024, height = 1024 });
		MelletiaAdBase.SetAdNum(ad_num);
		MelletiaAdBase.SetURL(new[] { "u0", "u1", "u2", "u3" });
		foreach (int i in exclusions) MelletiaAdBase.AddExclusion(i);
		MelletiaAdBase.SetPos(new Vector2(0, 400));
		MelletiaAdBase.SetSize(new Vector2(320, 60));
		MelletiaAdBase.Draw(true);
		Host.Send("Start");
	}

	[Fact]
	public void DrawsTheCurrentStripAndOpensItsUrlUntilDisabled() {
		SetUp(4);
		Host.Tap(100, 50);
		Host.Frame(0.1f);
		// Index 0's strip has v = 1 - (0 * 0.125 + 0.09765625) = 0.90234375, by the same formula
		// the next assertion applies to any index.
		Assert.Equal(new[] { "OpenURL u0", "DrawTexture melletia_tex (0, 400, 320, 60) uv (0, 0.90234375, 0.625, 0.09765625)" }, Lines());
		Host.Frame(40.0f);
		string[] lines = Lines();
		// After 40 s, the first line printed is "ad index : N". Its N picks both the strip drawn
		// and the URL a tap opens.
		int index = int.Parse(lines[0].Substring("ad index : ".Length));
		Assert.Equal("DrawTexture melletia_tex (0, 400, 320, 60) uv " + new Rect(0, 1.0f - (index * 0.125f + 0.09765625f), 0.625f, 0.09765625f), lines[1]);
		Host.Tap(100, 50);
		Host.Frame(0.1f);
		Assert.Contains("OpenURL u" + index, Lines());

		// Once disabled, neither a tap nor a 40 s change prints anything.
		MelletiaAdBase.SetDisable();
		Host.Tap(100, 50);
		Host.Frame(40.0f);
		Assert.Empty(Lines());
	}

	[Fact]
	public void ChangesIndexEvery40SecondsSkippingExcludedOnes() {
		SetUp(4, 1, 2);
		var seen = new HashSet<string>();
		for (int i = 0; i < 100; i++) {
			// Within each 40 s period, no change may happen in the first 30 s and exactly one in
			// the next 10.
			Host.Frame(30.0f);
			Assert.DoesNotContain(Lines(), l => l.StartsWith("ad index"));
			Host.Frame(10.0f);
			seen.Add(Lines().Single(l => l.StartsWith("ad index")));
		}
		// With 4 banners and 1 and 2 excluded, 100 changes may only ever pick 0 and 3.
		Assert.Equal(new[] { "ad index : 0", "ad index : 3" }, seen.OrderBy(s => s));
	}

	[Fact]
	public void ASecondCopyDestroysItsOwnGameObject() {
		SetUp(1);
		GameObject second = Host.Add("MelletiaAd2", typeof(MelletiaAdBase));
		second.SendMessage("Awake");
		// The second copy's Awake destroys its own GameObject, which then compares equal to null,
		// while the first stays findable.
		Assert.True(second == null);
		Assert.True(GameObject.Find("MelletiaAd") != null);
	}
}

public class TextureSupportTests : SceneTest {
	static string[] Quad(float left, float bottom, float right, float top, float u0, float v0, float u1, float v1) {
		return new[] { Vertex(left, bottom, u0, v0), Vertex(left, top, u0, v1), Vertex(right, top, u1, v1), Vertex(right, bottom, u1, v0) };
	}

	[Fact]
	public void EachCallEmitsTheFourVerticesOfItsQuad() {
		Screen.width = 100;
		Screen.height = 100;
		// On a 100 x 100 screen this rectangle maps to left 0.1, right 0.4, top (100 - 20) / 100 =
		// 0.8 and bottom (100 - 60) / 100 = 0.4.
		var pos = new Rect(10, 20, 30, 40);
		var edges = new Rect(0.25f, 0.5f, 0.75f, 0.875f);
		// This UV rectangle is used as given: u 0.25 to 0.5, v 0.5 to 0.625.
		TextureSupport.GraphicsDrawTexture(pos, new Rect(0.25f, 0.5f, 0.25f, 0.125f));
		// The edges (left, top, right, bottom) are flipped in v: v0 = 1 - 0.875 = 0.125 and v1 = 1
		// - 0.5 = 0.5. Flipped holds that expectation.
		TextureSupport.DrawTex(pos, edges);
		// The colour overload first prints GL.Color, then the same quad.
		TextureSupport.DrawTex(pos, edges, new Color(1, 0.5f, 0, 1));
		// A scale of (2, 1, 1) doubles the width about the centre x of 25, giving pixels -5 to 55,
		// which is -0.05 to 0.55.
		TextureSupport.DrawTex(pos, edges, new Vector3(2, 1, 1));
		// DrawTexCenter takes x, y as the centre: 25 - 15 = 10 and 40 - 20 = 20 give back the same
		// quad as pos.
		TextureSupport.DrawTexCenter(new Rect(25, 40, 30, 40), edges);
		string[] flipped = Quad(0.1f, 0.4f, 0.4f, 0.8f, 0.25f, 0.125f, 0.75f, 0.5f);
		Assert.Equal(Quad(0.1f, 0.4f, 0.4f, 0.8f, 0.25f, 0.5f, 0.5f, 0.625f)
			.Concat(flipped)
			.Append("GL.Color (1, 0.5, 0, 1)").Concat(flipped)
			.Concat(Quad(-0.05f, 0.4f, 0.55f, 0.8f, 0.25f, 0.125f, 0.75f, 0.5f))
			.Concat(flipped), Lines());
	}
}

public class IOSTests : SceneTest {
	[Fact]
	public void GameCenterCallbacksRaiseTheirEvents() {
		GameObject go = Host.Add("iOSGameCenterFriend", typeof(iOSGameCenterFriend));
		List<string> ids = null;
		string error = null;
		Action<List<string>> finished = list => ids = list;
		Action<string> failed = e => error = e;
		iOSGameCenterFriend.selectFriendFinished += finished;
		iOSGameCenterFriend.selectFriendFailed += failed;
		// These messages are sent the way the native side calls back: the comma list "a,b" arrives
		// as the list a, b, and the failure text is passed through.
		go.SendMessage("selectFriendDidFinish", "a,b");
		go.SendMessage("selectFriendDidFail", "cancelled");
		// The events are static, so the handlers are removed before asserting, and later tests see
		// none of them.
		iOSGameCenterFriend.selectFriendFinished -= finished;
		iOSGameCenterFriend.selectFriendFailed -= failed;
		Assert.Equal(new[] { "a", "b" }, ids);
		Assert.Equal("cancelled", error);
	}

	[Fact]
	public void OffIOSTheNativeCallsAreNotMade() {
		// The stub's platform is LinuxPlayer, not iPhone, so these calls return defaults: language
		// 0, message end 1, OS 6 updates false.
		iOSGameCenterFriend.SelectFriends(new[] { "a" }, new[] { "A" });
		iOSMesWindow.Initialize();
		iOSMesWindow.SetMessageSelect("title", "message", "ok", "cancel");
		Assert.Equal(0, iOSLocale.GetiOSLanguage());
		Assert.Equal(1, iOSMesWindow.CheckMessageEnd());
		Assert.False(iOSSystem.IsEnableUpdateOS6());
	}
}
