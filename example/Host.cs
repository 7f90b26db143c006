// The host's part of Unity's loop, which the example and the tests share: a scene's GameObjects
// with the project's components and blank placeholder art, and the engine's messages sent by
// name, frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Host {
	static readonly List<GameObject> sScene = new List<GameObject>();

	public static GameObject Add(string name, params Type[] components) {
		GameObject go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		sScene.Add(go);
		return go;
	}

	public static CompanyAd AddCompanyAd() {
		CompanyAd ad = Add("CompanyAd", typeof(CompanyAd)).GetComponent<CompanyAd>();
		ad.ipad_tex = new Texture { name = "ipad_tex", width = 1024, height = 1024 };
		ad.iphone_tex = new Texture { name = "iphone_tex", width = 1024, height = 1024 };
		ad.ipad_mat = new Material { name = "ipad_mat" };
		ad.iphone_mat = new Material { name = "iphone_mat" };
		return ad;
	}

	public static void AddSoundManage() {
		CSoundManage sound = Add("SoundManage", typeof(AudioSource), typeof(CSoundManage)).GetComponent<CSoundManage>();
		sound.gpSeClip = new AudioClip[29];
		for (int i = 0; i < sound.gpSeClip.Length; i++) sound.gpSeClip[i] = new AudioClip { name = "se" + i };
	}

	public static void Send(string message) {
		foreach (GameObject go in sScene.ToArray()) if (go) go.SendMessage(message);
	}

	public static void Frame(float delta_time) {
		Time.deltaTime = delta_time;
		Time.time += delta_time;
		Send("Update");
		Send("FixedUpdate");
		Event.current.type = EventType.Repaint;
		Send("OnGUI");
		Send("OnPostRender");
		Input.buttonDown = null;
	}

	public static void Tap(float x, float y) {
		Input.buttonDown = "Fire1";
		Input.mousePosition = new Vector3(x, y, 0);
	}

	// The digit a sprite shows, "" while it is hidden; Digits reads name_body + i, highest first.
	public static string Digit(string name) {
		GameObject go = GameObject.Find(name);
		return go ? go.GetComponent<UISprite>().spriteName.Substring("kiwi_StageNumS".Length) : "";
	}

	public static string Digits(string name_body, int num) {
		string text = "";
		for (int i = num - 1; i >= 0; i--) text += Digit(name_body + i);
		return text;
	}

	// The scene is unloaded: every GameObject is destroyed.
	public static void Clear() {
		foreach (GameObject go in sScene) UnityEngine.Object.Destroy(go);
		sScene.Clear();
	}
}
