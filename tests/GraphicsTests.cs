/*
 * Drives GraphicsManager and DP_graphic_util inside the scene that GameTest builds, after three
 * frames of the game's start with a served start reply. The tests load textures from Resources and
 * from the test's server folder, queue sprites and texts in the main and top-layer draw lists, and
 * flush them into scene objects named N3Dsprite, T3Dsprite and 3Dtext. They then check textures,
 * positions, shaders, colours and removals. Texture and list state is static, so each test relies
 * on the base constructor clearing it.
 */
using GraphicsUTIL;
using UnityEngine;
using Xunit;

// Jobs 12 and 13: GraphicsManager's textures and draw list, DP_graphic_util's 3D texts, started by the game's start.
public class GraphicsTests : GameTest
{
	public GraphicsTests()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		// Three frames let the game's start run, loading the title's sprite table, which the
		// Top/banner checks below rely on.
		Example.Play(3);
	}

	static GameObject Text(int no)
	{
		// 3D texts are named by slot: from 0 for the main list, from 128 for the top layer and
		// from 140 for the addcount140 texts, as the tests below check.
		return GameObject.Find("3Dtext" + no);
	}

	[Fact]
	public void TheTitlesSpriteTableLoadsItsResourceAndRemoveTextureKeepsTheCommonKeys()
	{
		// Top/banner is the 480 x 75 resource PNG that ServePng also copies.
		Assert.Equal(480, GraphicsManager.GetTexture("Top/banner").width);
		Assert.Equal(75, GraphicsManager.GetTexture("Top/banner").height);
		foreach (string key in new string[] { "CommonPanel/a", "FontTex/b", "Avater/c", "PreAction/d", "Web/e", "Web/f" })
			GraphicsManager.AddTex(key, new Texture2D(8, 8));

		// With a prefix only keys starting with it go; with no argument every key goes but the
		// CommonPanel, FontTex, Avater and PreAction ones, so Top/banner goes too.
		GraphicsManager.RemoveTexture("Web/");
		Assert.False(GraphicsManager.Check_texture("Web/e"));
		Assert.True(GraphicsManager.Check_texture("Top/banner"));

		GraphicsManager.RemoveTexture();
		Assert.Equal(new string[] { "CommonPanel/a", "FontTex/b", "Avater/c", "PreAction/d" }, GraphicsManager.texture_list.Keys);

		// A table that names its resource with the extension loads it too.
		GraphicsManager.SetGData<SD_Png>();
		GraphicsManager.Initialize<SD_Png>();
		// Top/banner was removed above, so this width proves the table was loaded again under the
		// key without its extension.
		Assert.Equal(480, GraphicsManager.GetTexture("Top/banner").width);
	}

	class SD_Png : ISpriteData
	{
		/// <summary>
		/// A one-entry table whose path carries the extension, also used as a second table in
		/// FlushTopDrawsTheTopLayer.
		/// </summary>
		public GData[] gdata { get { return new GData[] { new GData("Top/banner.png", new Rect(0, 0, 480, 75)) }; } }
	}

	[Fact]
	public void WebTexturesAreFetchedIntoTheCacheAndMissingOnesCountARetry()
	{
		// Each load below finds its file here, except gone.png and lost.png, which are never
		// served.
		ServePng("resource/img/p.png");
		ServePng("resource/img/q.png");
		ServePng("resource/img/r.png");
		ServePng("resource/emblem/e.png");
		ServePng("m_index_test.php/user/create_img_string/abc");
		// Read first so the end can check that every load, the failed ones included, gave its
		// count back.
		int loading = GraphicsManager.LoadCount;
		string called = "";
		DP_main main = GameObject.Find("DP_main").GetComponent<DP_main>();

		// This load gets no frame of its own; the Play inside the next Run lets it finish too, and
		// each callback sees its texture already cached.
		main.StartCoroutine(GraphicsManager.LoadTexWeb("p.png", "img/", () => called += "p" + GraphicsManager.Check_texture("Web/p.png")));
		Run(GraphicsManager.LoadTexWeb("q.png", "img/", () => called += " q" + GraphicsManager.Check_texture("Web/q.png")));
		// A name without an extension is cached with .png added, as Web/r.png.
		Run(GraphicsManager.LoadTexWeb("r", "img/"));
		// A missing file caches nothing and counts one retry under its name.
		Run(GraphicsManager.LoadTexWeb("gone.png", "img/"));
		Run(GraphicsManager.LoadPngString("abc"));
		DP_graphic_util grp = GameObject.Find("Script_GrpUtil").GetComponent<DP_graphic_util>();
		grp._setLoadTextureName("e.png");
		// The emblem load is completed by the next frame into the WebCommonPanel cache.
		grp._EmblemTextureLoad("emblem/");
		Example.Play(1);
		Run(GraphicsManager.LoadTexWebCommonPanel("emblem/", "lost.png"));
		// A missing banner clears banner_load_flag, which the base constructor set.
		Run(GraphicsManager.LoadTexWebBanner("bunner/", "gone.png"));

		Assert.Equal(480, GraphicsManager.GetTexture("Web/p.png").width);
		Assert.Equal("pTrue qTrue", called);
		Assert.Equal(480, GraphicsManager.GetTexture("Web/r.png").width);
		Assert.Equal(480, GraphicsManager.GetTexture("WebText/abc").width);
		Assert.Equal(480, GraphicsManager.GetTexture("WebCommonPanel/e.png").width);
		Assert.False(GraphicsManager.Check_texture("Web/gone.png"));
		Assert.Equal(1, GraphicsManager.GetRetryCount("gone.png"));
		Assert.False(GraphicsManager.Check_texture("WebCommonPanel/lost.png"));
		Assert.Equal(1, GraphicsManager.GetRetryCount("lost.png"));
		Assert.False(GraphicsManager.banner_load_flag);
		Assert.Equal(loading, GraphicsManager.LoadCount);
	}

	[Fact]
	public void FlushTurnsTheDrawListIntoASpriteAndA3DText()
	{
		// AddSpriteString returns the text's id, which later changes and removes it.
		GraphicsManager.AddSprite<SD_Top>(0);
		int str = GraphicsManager.AddSpriteString(240, 300, "CLEAR!");
		GraphicsManager.Flush(null);

		GameObject sprite = GameObject.Find("N3Dsprite0");
		// One canvas pixel is -(480/720 * 2 / 480), about -0.002778 units; the 480-wide banner's
		// centre at 240 gives x = 0.6667 - 0.6667 = 0, its half height 37.5 enters y, and its
		// scale is its width in units times 100.
		float pitch = -(480f / 720 * 2 / 480);
		Assert.Same(GraphicsManager.GetTexture("Top/banner"), sprite.renderer.material.mainTexture);
		Assert.Equal(480f / 720 + 240 * pitch, sprite.transform.localPosition.x, 4);
		Assert.Equal(-1 + (0 - 2) * pitch + 37.5f * pitch, sprite.transform.localPosition.y, 4);
		Assert.Equal(480 * pitch * 100, sprite.transform.localScale.x, 4);
		Assert.Equal("CLEAR!", Text(0).GetComponent<TextMesh>().text);

		GraphicsManager.ChangeString(str, "GALLERY");
		// ChangeSpriteX sets the left edge to 100, so after the next Flush the centre is at 340.
		GraphicsManager.ChangeSpriteX(0, 100);
		GraphicsManager.Flush(null);
		Assert.Equal("GALLERY", Text(0).GetComponent<TextMesh>().text);
		Assert.Equal(480f / 720 + 340 * pitch, sprite.transform.localPosition.x, 4);

		DP_graphic_util grp = GameObject.Find("Script_GrpUtil").GetComponent<DP_graphic_util>();
		Assert.NotNull(sprite.renderer.material.shader);
		Assert.Same(grp.shader_normal, sprite.renderer.material.shader);
		// Flush gives a sprite marked by ChangeSpriteFlush the shader_flush shader, and
		// shader_normal otherwise.
		GraphicsManager.ChangeSpriteFlush(0, true);
		GraphicsManager.Flush(null);
		Assert.Same(grp.shader_flush, sprite.renderer.material.shader);

		// A removed text leaves the next one in its own slot.
		GraphicsManager.AddSpriteString(240, 400, "NEXT");
		GraphicsManager.Flush(null);
		GraphicsManager.RemoveOneSprite(str);
		// The removed text's object goes, while NEXT keeps slot 1 rather than moving into slot 0.
		GraphicsManager.Flush(null);
		Assert.Null(Text(0));
		Assert.Equal("NEXT", Text(1).GetComponent<TextMesh>().text);

		// RemoveSprite destroys every flushed object and empties the list.
		GraphicsManager.RemoveSprite();
		Assert.Null(GameObject.Find("N3Dsprite0"));
		Assert.Null(Text(1));
		Assert.Empty(GraphicsManager.list);
	}

	[Fact]
	public void ARemovedSpriteLeavesTheOptionBrightnessAndTheViewLimitWorking()
	{
		GraphicsManager.AddSprite<SD_Top>(0);
		GraphicsManager.AddSprite<SD_Top>(0);
		GraphicsManager.ChangeSpriteY(1, 100);
		GraphicsManager.AddSpriteString(240, 600, "OTHER");
		// Removal leaves a null in slot 0, so sprite 1 keeps index 1 and the brightness calls
		// below must step over that null.
		GraphicsManager.RemoveOneSprite(0);
		GraphicsManager.AddSprite_TopLayer<SD_Top>(0);
		Color color = GraphicsManager.list_toplayer[0].color;
		Color dim = new Color(0.1f, 0.1f, 0.1f, 0.5f);

		Assert.Equal(175, GraphicsManager.SetViewLimit<SD_Top>());

		// SetOptionBrightnessColor dims the main list and SetOptionBrightnessColor2 the top layer;
		// SetOptionBrightnessColorOff restores each sprite's own colour without moving it.
		GraphicsManager.SetOptionBrightnessColor(dim);
		GraphicsManager.SetOptionBrightnessColor2(dim);
		Assert.Equal(dim, ((GData)GraphicsManager.list[1]).color);
		Assert.Equal(dim, GraphicsManager.list_toplayer[0].color);

		GraphicsManager.SetOptionBrightnessColorOff();
		Assert.Null(GraphicsManager.list[0]);
		Assert.Equal(100, ((GData)GraphicsManager.list[1]).y);
		Assert.Equal(color, ((GData)GraphicsManager.list[1]).color);
		Assert.Equal(color, GraphicsManager.list_toplayer[0].color);
	}

	[Fact]
	public void CanvasAndPanelCoordinatesConvertByTheDrawScale()
	{
		DP_graphic_util grp = GameObject.Find("Script_GrpUtil").GetComponent<DP_graphic_util>();
		// Both classes keep their own draw_scale; at scale 2 canvas 10 is panel 20, and back.
		GraphicsManager.draw_scale = 2;
		grp.draw_scale = 2;

		Assert.Equal(20, GraphicsManager.Canbaspos_to_Panelpos(10));
		Assert.Equal(10, GraphicsManager.Panelpos_to_Canbaspos(20));
		Assert.Equal(20, grp.Canbaspos_to_Panelpos(10));
		Assert.Equal(10, grp.Panelpos_to_Canbaspos(20));
	}

	[Fact]
	public void FlushTopDrawsTheTopLayer()
	{
		GraphicsManager.AddSprite_TopLayer<SD_Top>(0);
		GraphicsManager.AddSpriteString_TopLayer2<SD_Top>(240, 300, "TIME OVER");
		GraphicsManager.AddSpriteString_TopLayer2<SD_Png>(240, 400, "RETRY");
		// A top-layer sprite is named T3Dsprite and drawn at z 1; top-layer texts start at slot
		// 128.
		GraphicsManager.FlushTop();

		Assert.Same(GraphicsManager.GetTexture("Top/banner"), GameObject.Find("T3Dsprite0").renderer.material.mainTexture);
		Assert.Equal(1f, GameObject.Find("T3Dsprite0").transform.localPosition.z, 4);
		Assert.Equal("TIME OVER", Text(128).GetComponent<TextMesh>().text);

		// With a table, only that table's entries go, so the SD_Png text RETRY stays in slot 129;
		// with no table the whole layer is cleared.
		GraphicsManager.RemoveSprite_TopLayer<SD_Top>();
		GraphicsManager.FlushTop();
		Assert.Null(GameObject.Find("T3Dsprite0"));
		Assert.Null(Text(128));
		Assert.Equal("RETRY", Text(129).GetComponent<TextMesh>().text);

		GraphicsManager.AddSprite_TopLayer<SD_Top>(0);
		GraphicsManager.FlushTop();
		GraphicsManager.RemoveSprite_TopLayer();
		Assert.Null(GameObject.Find("T3Dsprite0"));
		Assert.Empty(GraphicsManager.list_toplayer);

		// The texts from slot 140 on.
		DP_graphic_util grp = GameObject.Find("Script_GrpUtil").GetComponent<DP_graphic_util>();
		// SendMessage runs clear_text3d_count by name, so the next addcount140 text takes slot
		// 140; its text is set by set_string, then set_text3D_string.
		grp.gameObject.SendMessage("clear_text3d_count");
		int id = grp._addtext3DXY_addcount140(new float[] { 240, 300, -1 });
		grp.set_string("MENU");
		grp.set_text3D_string(id);
		grp.set_text3D_anchor(id, TextAnchor.UpperLeft);
		Assert.Equal("MENU", Text(140).GetComponent<TextMesh>().text);
	}
}
