// Stand-in for the Unity engine's values and services that the game calls: math types, time, input,
// Application, Resources (read from Resources/ beside the assembly), PlayerPrefs (a file), WWW and textures.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red {
			get { return new Color(1, 0, 0); }
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c) {
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Keyframe {
		public float time, value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	// Linear between its keys.
	public class AnimationCurve {
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		public float Evaluate(float time) {
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public enum KeyCode { Escape }
	public enum TextureFormat { RGB24 }
	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }

	public static class Time {
		public static float time { get; internal set; }

		public static float deltaTime {
			// Fixed at one sixtieth of a second here, where Unity reports the measured length of
			// the last frame.
			get { return 1 / 60f; }
		}
	}

	public static class Input {
		internal static KeyCode? released;

		public static bool GetKeyUp(KeyCode key) {
			return released == key;
		}
	}

	public static class Screen {
		/// <summary>
		/// A fixed portrait size that code may assign, where Unity reports the device's screen.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public static class Application {
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "picture-word-puzzle");

		public static string persistentDataPath {
			get { return Directory.CreateDirectory(dataPath).FullName; }
			// Unity has no setter here; this one lets a caller move saves and prefs to another
			// folder.
			set { dataPath = value; }
		}

		// Takes effect at the next frame.
		public static void LoadLevel(int index) {
			PlayerLoop.pendingScene = index;
		}

		public static void LoadLevel(string name) {
			LoadLevel(PlayerLoop.sceneIndex(name));
		}

		public static void LoadLevelAsync(string name) {
			LoadLevel(name);
		}

		public static void OpenURL(string url) {
			// Only logs the address, where Unity opens it.
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit() {
			PlayerLoop.quit = true;
		}
	}

	// Kept in a file in persistentDataPath, written on each Set.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string file {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> prefs() {
			if (loadedFrom != file) {
				loadedFrom = file;
				values = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
					}
				}
			}
			return values;
		}

		public static bool HasKey(string key) {
			return prefs().ContainsKey(key);
		}

		public static int GetInt(string key) {
			return HasKey(key) ? int.Parse(values[key]) : 0;
		}

		public static string GetString(string key) {
			return HasKey(key) ? values[key] : "";
		}

		public static void SetInt(string key, int value) {
			prefs()[key] = value.ToString();
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public class TextAsset : Object {
		public string text { get; private set; }

		public TextAsset(string text) {
			this.text = text;
		}

		public override string ToString() {
			return text;
		}
	}

	// A path leaves out the file's last extension; a .png gives a Sprite or Texture2D, other files a TextAsset.
	public static class Resources {
		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type) {
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
			if (file == null) {
				return null;
			}
			if (Path.GetExtension(file) != ".png") {
				return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			Texture2D texture = Texture2D.fromPNG(File.ReadAllBytes(file));
			texture.name = name;
			return type == typeof(Texture2D) ? texture : Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}

	public class Sprite : Object {
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			// Ignores rect and pivot and keeps only the texture's name, where Unity cuts the
			// sprite from them.
			return new Sprite { name = texture.name };
		}
	}

	public class Texture2D : Object {
		public int width, height;

		/// <summary>
		/// Format and mipChain are ignored and no pixel data is held, unlike Unity.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = true) {
			this.width = width;
			this.height = height;
		}

		// Sized from the PNG header.
		internal static Texture2D fromPNG(byte[] png) {
			return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		}

		// There is no renderer to read from.
		public void ReadPixels(Rect source, int destX, int destY) {
		}

		/// <summary>
		/// Does nothing here; Unity uploads changed pixels to the GPU.
		/// </summary>
		public void Apply() {
		}

		// A real PNG of blank pixels.
		public byte[] EncodeToPNG() {
			var pixels = new MemoryStream();
			using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest)) {
				zlib.Write(new byte[(width * 3 + 1) * height]);
			}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 2;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			writeChunk(png, "IHDR", header);
			writeChunk(png, "IDAT", pixels.ToArray());
			writeChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void writeChunk(Stream png, string type, byte[] data) {
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
			png.Write(number);
		}
	}

	// Fetches http(s) and file:// addresses in its constructor; error is set on failure.
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] bytes;
		public string error;

		public WWW(string url) {
			try {
				bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : client.GetByteArrayAsync(url).Result;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture {
			get { return Texture2D.fromPNG(bytes); }
		}
	}

	public class AudioSource : Behaviour {
		public void Play() {
			// Plays no sound, only logs the GameObject's name.
			Debug.Log("AudioSource.Play " + gameObject.name);
		}
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			// Logs the event instead of sending it to Unity Analytics.
			Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)));
		}
	}
}

namespace UnityEngine.Assertions {
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1);
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class GridLayoutGroup : Behaviour {
		public Vector2 cellSize;
	}
}
