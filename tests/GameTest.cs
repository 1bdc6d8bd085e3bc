using System;
using System.IO;
using GraphicsUTIL;
using UnityEngine;
using Xunit;

// The scene and GraphicsManager are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game in a new scene, built by the example's own code, against a server folder of its own
// that the WWW setting points at; what the game prints is kept in output.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// The one banner named here, b1.png, is the one StartToTitleMenu serves under
	/// resource/bunner/.
	/// </summary>
	protected const string REPLY = "{\"STATUS\":\"sccess\",\"RND\":\"42\",\"SERVER_DATA\":7,\"MESSAGE_DATA\":[\"hello\",\"world\"],"
		+ "\"BANNER_IMG\":[\"b1.png\"],\"BANNER_URL\":[\"com.test.puzzle\"]}";
	protected readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Each test gets its own temp folder, and Dispose deletes it with everything served into it.
	/// </summary>
	protected readonly string server = Directory.CreateTempSubdirectory().FullName;
	/// <summary>
	/// Kept so Dispose can give the console back after output has taken it.
	/// </summary>
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Environment.SetEnvironmentVariable("WWW_HOST", "file://" + server);
		// These statics outlive a test, so they are cleared before the new scene is built on them.
		GraphicsManager.texture_list.Clear();
		GraphicsManager.image_retry_count.Clear();
		GraphicsManager.banner_load_flag = true;
		GraphicsManager.list.Clear();
		GraphicsManager.list_toplayer.Clear();
		// The server reply of an earlier test would otherwise still be held here.
		GameData.ServerData.instanse = null;
		GameData.ServerData.message_data = null;
		GameData.ServerData.banner_img = null;
		GameData.ServerData.banner_url = null;
		DP_util.banner_url = null;
		Example.BuildScene();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(server, true);
	}

	// A file of the game server's, under na_neko_puzzle_3/.
	protected void Serve(string path, string text)
	{
		string file = Path.Combine(server, "na_neko_puzzle_3", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	// A PNG of the game server's: the title banner's placeholder.
	protected void ServePng(string path)
	{
		string file = Path.Combine(server, "na_neko_puzzle_3", path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.Copy(Path.Combine(Resources.folder, "Top", "banner.png"), file);
	}

	// The start, through the logo and the advert's OK button, to the title menu.
	protected void StartToTitleMenu()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		ServePng("resource/bunner/b1.png");
		Example.Play(240);
		Tap(400, 230);
	}

	// A touch at canvas (x, y), as DP_util reads it (origin top left), held two frames and let go for three.
	protected static void Tap(float x, float y)
	{
		// The play takes y from the bottom of a 720-high canvas, so Tap(400, 230) touches at y
		// 490.
		Example.Play(2, x, 720 - y);
		Example.Play(3);
	}

	// A coroutine of the game's, run as a script runs it, and the frame in which its request returns.
	protected static void Run(System.Collections.IEnumerator routine)
	{
		GameObject.Find("DP_main").GetComponent<DP_main>().StartCoroutine(routine);
		Example.Play(1);
	}

	protected static Transform Scene(string path)
	{
		return GameObject.Find("scene_object").transform.Find(path);
	}

	protected static AudioSource Audio(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}
}
