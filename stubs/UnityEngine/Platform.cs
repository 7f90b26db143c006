// Stand-in for the Unity engine (UnityEngine.dll): time, screen, input, drawing, the player's
// platform, logs, saved preferences and the Android Java bridge. The host (the example, the
// tests) sets time, screen, input and the current event; whatever a person would see is one line
// on standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public static class Screen {
		public static int width = 320;
		public static int height = 480;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static string buttonDown;	// the virtual button pressed this frame
		public static bool mouseHeld;		// the left mouse button is held
		public static bool GetButtonDown(string buttonName) { return buttonDown == buttonName; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	}

	public enum EventType { Layout, Repaint }

	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
		public bool SetPass(int pass) { Console.WriteLine("SetPass " + name + " " + pass); return true; }
	}

	public static class Graphics {
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) {
			Console.WriteLine("DrawTexture " + texture.name + " " + screenRect + " uv " + sourceRect);
		}
	}

	public static class GL {
		public const int QUADS = 7;
		static float sU, sV;
		public static void PushMatrix() { Console.WriteLine("GL.PushMatrix"); }
		public static void PopMatrix() { Console.WriteLine("GL.PopMatrix"); }
		public static void LoadOrtho() { Console.WriteLine("GL.LoadOrtho"); }
		public static void Begin(int mode) { Console.WriteLine("GL.Begin " + mode); }
		public static void End() { Console.WriteLine("GL.End"); }
		public static void Color(Color c) { Console.WriteLine("GL.Color (" + c.r + ", " + c.g + ", " + c.b + ", " + c.a + ")"); }
		public static void TexCoord2(float x, float y) { sU = x; sV = y; }
		public static void Vertex3(float x, float y, float z) { Console.WriteLine("GL.Vertex3 (" + x + ", " + y + ", " + z + ") uv (" + sU + ", " + sV + ")"); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Values in memory; Save() writes them to one file in the working folder, read back at first use.
	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.json";
		class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store sStore;
		static Store store { get { return sStore ??= File.Exists(FILE) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FILE)) : new Store(); } }

		public static void SetInt(string key, int value) { store.strings.Remove(key); store.ints[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetString(string key, string value) { store.ints.Remove(key); store.strings[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.strings.ContainsKey(key); }
		public static void DeleteAll() { sStore = new Store(); }
		public static void Save() { File.WriteAllText(FILE, JsonSerializer.Serialize(store)); }
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() { return 0; }
	}

	// The bridge reaches a .NET class of the Java class's full name, in the assembly named for its
	// package: the stand-ins of the phone's side in stubs/.
	public class AndroidJavaObject {
		readonly Type mType;
		readonly object mObj;
		internal AndroidJavaObject(Type type, object obj) { mType = type; mObj = obj; }

		public T GetStatic<T>(string fieldName) {
			object v = mType.GetField(fieldName).GetValue(null);
			return (T)(typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(v.GetType(), v) : v);
		}
		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)mType.GetMethod(methodName).Invoke(mObj, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className)
			: base(Type.GetType(className + ", " + className.Substring(0, className.LastIndexOf('.')), true), null) {}
	}
}
