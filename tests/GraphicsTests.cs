using GraphicsUTIL;
using UnityEngine;
using Xunit;

// Jobs 12 and 13: GraphicsManager's textures and draw list, DP_graphic_util's 3D texts, started by the game's start.
public class GraphicsTests : GameTest
{
	public GraphicsTests()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		Example.Play(3);
	}

	static GameObject Text(int no)
	{
		return GameObject.Find("3Dtext" + no);
	}

	[Fact]
	public void TheTitlesSpriteTableLoadsItsResourceAndRemoveTextureKeepsTheCommonKeys()
	{
		Assert.Equal(480, GraphicsManager.GetTexture("Top/banner").width);
		Assert.Equal(75, GraphicsManager.GetTexture("Top/banner").height);
		foreach (string key in new string[] { "CommonPanel/a", "FontTex/b", "Avater/c", "PreAction/d", "Web/e", "Web/f" })
			GraphicsManager.AddTex(key, new Texture2D(8, 8));

		GraphicsManager.RemoveTexture("Web/");
		Assert.False(GraphicsManager.Check_texture("Web/e"));
		Assert.True(GraphicsManager.Check_texture("Top/banner"));

		GraphicsManager.RemoveTexture();
		Assert.Equal(new string[] { "CommonPanel/a", "FontTex/b", "Avater/c", "PreAction/d" }, GraphicsManager.texture_list.Keys);
	}

	[Fact]
	public void WebTexturesAreFetchedIntoTheCacheAndMissingOnesCountARetry()
	{
		ServePng("resource/img/p.png");
		ServePng("resource/emblem/e.png");

		Run(GraphicsManager.LoadTexWeb("p.png", "img/"));
		Run(GraphicsManager.LoadTexWeb("gone.png", "img/"));
		DP_graphic_util grp = GameObject.Find("Script_GrpUtil").GetComponent<DP_graphic_util>();
		grp._setLoadTextureName("e.png");
		grp._EmblemTextureLoad("emblem/");
		Example.Play(1);
		Run(GraphicsManager.LoadTexWebCommonPanel("emblem/", "gone.png"));
		Run(GraphicsManager.LoadTexWebBanner("bunner/", "gone.png"));

		Assert.Equal(480, GraphicsManager.GetTexture("Web/p.png").width);
		Assert.Equal(480, GraphicsManager.GetTexture("WebCommonPanel/e.png").width);
		Assert.False(GraphicsManager.Check_texture("Web/gone.png"));
		Assert.Equal(1, GraphicsManager.GetRetryCount("gone.png"));
		Assert.False(GraphicsManager.Check_texture("WebCommonPanel/gone.png"));
		Assert.False(GraphicsManager.banner_load_flag);
	}

	[Fact]
	public void FlushTurnsTheDrawListIntoASpriteAndA3DText()
	{
		GraphicsManager.AddSprite<SD_Top>(0);
		int str = GraphicsManager.AddSpriteString(240, 300, "CLEAR!");
		GraphicsManager.Flush(null);

		GameObject sprite = GameObject.Find("N3Dsprite0");
		float pitch = -(480f / 720 * 2 / 480);
		Assert.Same(GraphicsManager.GetTexture("Top/banner"), sprite.renderer.material.mainTexture);
		Assert.Equal(480f / 720 + 240 * pitch, sprite.transform.localPosition.x, 4);
		Assert.Equal(-1 + (0 - 2) * pitch + 37.5f * pitch, sprite.transform.localPosition.y, 4);
		Assert.Equal(480 * pitch * 100, sprite.transform.localScale.x, 4);
		Assert.Equal("CLEAR!", Text(0).GetComponent<TextMesh>().text);

		GraphicsManager.ChangeString(str, "GALLERY");
		GraphicsManager.ChangeSpriteX(0, 100);
		GraphicsManager.Flush(null);
		Assert.Equal("GALLERY", Text(0).GetComponent<TextMesh>().text);
		Assert.Equal(480f / 720 + 340 * pitch, sprite.transform.localPosition.x, 4);

		GraphicsManager.RemoveSprite();
		Assert.Null(GameObject.Find("N3Dsprite0"));
		Assert.Null(Text(0));
		Assert.Empty(GraphicsManager.list);
	}

	[Fact]
	public void FlushTopDrawsTheTopLayer()
	{
		GraphicsManager.AddSprite_TopLayer<SD_Top>(0);
		GraphicsManager.AddSpriteString_TopLayer2<SD_Top>(240, 300, "TIME OVER");
		GraphicsManager.FlushTop();

		Assert.Same(GraphicsManager.GetTexture("Top/banner"), GameObject.Find("T3Dsprite0").renderer.material.mainTexture);
		Assert.Equal(1f, GameObject.Find("T3Dsprite0").transform.localPosition.z, 4);
		Assert.Equal("TIME OVER", Text(128).GetComponent<TextMesh>().text);

		GraphicsManager.RemoveSprite_TopLayer<SD_Top>();
		Assert.Null(GameObject.Find("T3Dsprite0"));
		Assert.Null(Text(128));
	}
}
