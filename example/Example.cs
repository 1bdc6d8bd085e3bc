// The host's part, played here in place of Unity (which is not rebuilt): it builds the scene that the game's scripts
// expect, in code, with blank placeholders for art and sound; sets the screen to 480 x 720 (the game's canvas, so
// draw_scale is 1); reads touches from an input script; and runs frames.
// Input script, one step a line ('#' starts a comment): "<frames> [<x> <y>]" holds a touch at screen pixel (x, y),
// origin bottom left, for that many frames; without x and y, no touch for that many frames.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Example
{
	public static void Main(string[] args)
	{
		BuildScene();
		// With no argument the script is read from example/play.txt, relative to the working
		// directory.
		foreach (string line in File.ReadAllLines(args.Length > 0 ? args[0] : "example/play.txt"))
		{
			// Text after '#' is dropped and fields split on spaces or tabs. A line with two
			// fields, or more than three, plays no frames but is still printed.
			string[] step = line.Split('#')[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (step.Length == 1) Play(int.Parse(step[0]));
			if (step.Length == 3) Play(int.Parse(step[0]), float.Parse(step[1]), float.Parse(step[2]));
			// Blank and comment-only lines print nothing. Every other line prints the frame count
			// and what stands in view after its frames have run.
			if (step.Length > 0) Console.WriteLine("[frame " + Host.frameCount + "] " + line.Trim() + " -> on screen: " + OnScreen());
		}
	}

	// The parts of the scene object that stand in view (not moved off to x = 1024 under PageScroll).
	public static string OnScreen()
	{
		GameObject scene = GameObject.Find("scene_object");
		string shown = "";
		// With no scene_object, or no PageScroll under it, the result is an empty string.
		Transform page = scene == null ? null : scene.transform.Find("PageScroll");
		for (int i = 0; page != null && i < page.childCount; i++)
			if (page.GetChild(i).localPosition.x < 1024) shown += " " + page.GetChild(i).name;
		return shown.Trim();
	}

	// No touch for that many frames.
	public static void Play(int frames)
	{
		Play(frames, new Touch[0]);
	}

	// A touch held at screen pixel (x, y) for that many frames.
	public static void Play(int frames, float x, float y)
	{
		Play(frames, new Touch[] { new Touch { position = new Vector2(x, y) } });
	}

	static void Play(int frames, Touch[] touches)
	{
		// The same touches are held for every frame of the step.
		Input.touches = touches;
		for (int i = 0; i < frames; i++) Host.Frame();
	}

	// The project's folder: the one above this program that holds stubs/server.
	public static string Root()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "server"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	// The scene's objects by name, each with its scripts and their inspector fields.
	public static void BuildScene()
	{
		Host.Reset();
		Screen.width = 480;
		Screen.height = 720;
		Resources.folder = Path.Combine(Root(), "src", "Assets", "Resources");

		new GameObject("DP_main").AddComponent<DP_main>();
		new GameObject("DP_util").AddComponent<DP_util>();

		DPS_Title title = new GameObject("DPS_Title").AddComponent<DPS_Title>();
		title.scene_prefab = Prefab("title_scene",
			"PageScroll/area_0/char",
			"PageScroll/area_1/t_logo00 object00 object01 object02 sound_button00 sound_button01 sound_button02 sound_button03"
				+ " button00 button01 button02 button10 button11 button12",
			"PageScroll/area_2/button00 button01 button02 button10 button11 button12 button09 button19 txt_00 stselect_bg",
			"PageScroll/area_3/button00 button10",
			"PageScroll/area_10",
			"PageScroll/area_11",
			"PageScroll/area_20/time00 time_bar Text01");
		title.link_banner_prefab = Prefab("link_banner", "PageScroll");

		DPS_GameMain game = new GameObject("DPS_GameMain").AddComponent<DPS_GameMain>();
		game.scene_prefab = Prefab("game_scene",
			"PageScroll/area_0/sc_touch button1 button2 banner00 banner01 banner02 time00 time01 logo01"
				+ " sound_button00 sound_button01 sound_button02 sound_button03");
		game.stage1_prefab = Stage(3);
		game.stage2_prefab = Stage(4);
		game.stage3_prefab = Stage(5);

		// The graphics utilities: the sprite camera, and the prefabs of a sprite and a 3D text. For an orthographic
		// camera of size 1 the half width of the view is Screen.width / Screen.height.
		new GameObject("SpriteCamera").AddComponent<Camera>();
		DP_graphic_util grp = new GameObject("Script_GrpUtil").AddComponent<DP_graphic_util>();
		GameObject sprite = new GameObject("Sprite");
		sprite.AddComponent<Renderer>();
		grp.Sprite_prefab = Host.Prefab(sprite);
		GameObject text = new GameObject("Text3D");
		text.AddComponent<Renderer>();
		text.AddComponent<TextMesh>();
		grp.Text3D_prefab = Host.Prefab(text);
		grp.font_material = new Material();
		grp.shader_normal = new Shader();
		grp.shader_flush = new Shader();
		// 480 / 480 = 1, so canvas pixels and screen pixels match.
		grp.draw_scale = Screen.width / 480f;
		// The half width of an orthographic view of size 1: 480 / 720 ≈ 0.667.
		grp.screen_offset_X = (float)Screen.width / Screen.height;

		Sound<HF_soundutil>("HF_soundutil");
		Sound<HF_soundbox>("HF_soundbox");
		Sound<HF_soundbox2>("HF_soundbox2");
	}

	// A stage of n x n panels: P01 .. P(n*n), the gallery button C00, and the images img and img2.
	static GameObject Stage(int n)
	{
		string leaves = "C00 img img2";
		// The format "00" gives two digits: Stage(3) makes P01 .. P09 and Stage(5) makes P01 ..
		// P25.
		for (int i = 1; i <= n * n; i++) leaves += " P" + i.ToString("00");
		return Prefab("stage" + n, leaves);
	}

	// A prefab (out of the scene) from paths of names; the last part of a path may name several leaves, each a blank
	// sprite: a Renderer and a UIButton.
	static GameObject Prefab(string name, params string[] paths)
	{
		GameObject root = new GameObject(name);
		foreach (string path in paths)
		{
			Transform node = root.transform;
			string[] parts = path.Split('/');
			// An existing node is reused, so paths sharing a prefix such as PageScroll/area_1 hang
			// under one PageScroll.
			for (int i = 0; i < parts.Length - 1; i++) node = node.Find(parts[i]) ?? Child(node, parts[i]).transform;
			// Split(' ') keeps empty entries, so a double space makes a leaf with an empty name.
			foreach (string leaf in parts[parts.Length - 1].Split(' '))
			{
				GameObject sprite = Child(node, leaf);
				sprite.AddComponent<Renderer>();
				sprite.AddComponent<UIButton>();
			}
		}
		return Host.Prefab(root);
	}

	static GameObject Child(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	// A sound object: its AudioSource, and a blank clip named after each AudioClip field of its script.
	static void Sound<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		T script = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
	}
}
