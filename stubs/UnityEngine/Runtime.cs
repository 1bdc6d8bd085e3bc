// Stand-in for UnityEngine (the host engine, not rebuilt): time, screen, input, logging, resources, the components that
// the scripts read, and WWW, which makes real requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Advances only through the host's Frame, by a fixed step each frame; Unity's follows the
		/// real clock.
		/// </summary>
		public static float time;
	}

	public static class Screen
	{
		/// <summary>
		/// Zero unless the host sets it; Unity reports the actual screen size.
		/// </summary>
		public static int width;
		public static int height;
	}

	// Set by the host: the touches of this frame, or the buttons held with the mouse position.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static List<string> buttons = new List<string>();

		/// <summary>
		/// An unknown name just gives false here; Unity throws an ArgumentException for a button
		/// that the Input Manager does not define.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		// No browser here: the URL is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Resources
	{
		// The project's Resources folder, set by the host.
		public static string folder;

		public static Object Load(string path)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				// Whatever the file holds, the result is a Texture2D; Unity returns the asset's
				// own type, such as an AudioClip.
				Texture2D tex = Texture2D.Read(File.ReadAllBytes(file));
				tex.name = path;
				return tex;
			}
			return null;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// The size from a PNG's header; other data gives Unity's 8 x 8 placeholder.
		internal static Texture2D Read(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(8, 8);
			return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
		}

		static int BigEndian(byte[] data, int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

		public Vector2 GetTextureOffset(string propertyName) { return offsets.ContainsKey(propertyName) ? offsets[propertyName] : new Vector2(0, 0); }

		public Vector2 GetTextureScale(string propertyName) { return scales.ContainsKey(propertyName) ? scales[propertyName] : new Vector2(1, 1); }

		internal Material Copy()
		{
			Material m = (Material)Clone();
			m.offsets = new Dictionary<string, Vector2>(offsets);
			m.scales = new Dictionary<string, Vector2>(scales);
			return m;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyFor(GameObject go)
		{
			Renderer copy = (Renderer)base.CopyFor(go);
			copy.material = material.Copy();
			return copy;
		}
	}

	public class Camera : Component
	{
		public bool orthographic;
	}

	public class TextMesh : Component
	{
		public string text;
		public TextAnchor anchor;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("AudioSource.Play: " + (clip == null ? "(no clip)" : clip.name));
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("AudioSource.Stop: " + (clip == null ? "(no clip)" : clip.name));
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// A real request, done before the coroutine that yields it resumes: HttpClient for http(s), the file for file://.
	// The setting WWW_HOST, when set, replaces the scheme and host of every URL (Config.BASE_URL names no real server).
	public class WWW
	{
		static HttpClient client = new HttpClient();
		public string url;
		public byte[] bytes = new byte[0];
		public string text = string.Empty;
		public string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + url.Substring(url.IndexOf('/', url.IndexOf("://") + 3));
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				}
				else
				{
					HttpResponseMessage response = form == null ? client.GetAsync(url).Result
						: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
					bytes = response.Content.ReadAsByteArrayAsync().Result;
				}
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public Texture2D texture { get { return Texture2D.Read(bytes); } }
	}
}
