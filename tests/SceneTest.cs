using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays its own scene from a fresh engine state and reads what the stand-in printed.
public abstract class SceneTest : IDisposable {
	readonly TextWriter mConsole = Console.Out;
	StringWriter mOut = new StringWriter();

	protected SceneTest() {
		Console.SetOut(mOut);
		Screen.width = 320;
		Screen.height = 480;
		Time.time = 0;
		Input.buttonDown = null;
		Input.mouseHeld = false;
		UnityEngine.Random.InitState(0);
		CompanyAd.adpurchase = false;
		CompanyAd.putflg = 0x01;
		CompanyAd.touch_enable = true;
		SaveDataManage.DeleteAll();
		GoogleIAB.testSetOwned();
		GoogleIAB.testPayNext(false);
	}

	public virtual void Dispose() {
		Host.Clear();
		Console.SetOut(mConsole);
	}

	// The lines printed since the last call.
	protected string[] Lines() {
		string[] lines = mOut.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		mOut = new StringWriter();
		Console.SetOut(mOut);
		return lines;
	}

	protected static string Vertex(float x, float y, float u, float v) {
		return "GL.Vertex3 (" + x + ", " + y + ", 0) uv (" + u + ", " + v + ")";
	}

	protected static void Start() {
		Host.Send("Awake");
		Host.Send("Start");
	}
}
