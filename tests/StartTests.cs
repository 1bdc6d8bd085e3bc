/*
 * Plays the game from its first frame against a served start reply and banner, or none, and checks
 * what the start stores, which areas of the title scene stand in view, what sound plays and which
 * addresses open. Taps go through GameTest.Tap, in canvas coordinates with the origin top left.
 */
using GameData;
using GraphicsUTIL;
using UnityEngine;
using Xunit;

// Jobs 1-4, 8 and 9: the start, the title's screens, the sound button and the banner link.
public class StartTests : GameTest
{
	[Fact]
	public void StartTakesTheServersMessagesAndBannerThenOpensTheLogo()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		ServePng("resource/bunner/b1.png");

		// Five frames are enough to read the start reply and banner PNG and show the logo area.
		Example.Play(5);

		Assert.Equal(new string[] { "hello", "world" }, ServerData.message_data);
		Assert.Equal("com.test.puzzle", DP_util.banner_url);
		Assert.Equal(480, GraphicsManager.GetTexture("WebCommonPanel/b1.png").width);
		Assert.True(GraphicsManager.banner_load_flag);
		Assert.Equal("area_20", Example.OnScreen());
	}

	[Fact]
	public void StartWithNoServerKeepsTheDefaultsAndStillOpensTheLogo()
	{
		// With nothing served, no messages are kept, banner_url keeps its default and
		// banner_load_flag goes false.
		Example.Play(5);

		Assert.Null(ServerData.message_data);
		Assert.Equal("http://www.yahoo.co.jp", DP_util.banner_url);
		Assert.False(GraphicsManager.banner_load_flag);
		Assert.Equal("area_20", Example.OnScreen());

		Example.Play(240);
		// The advert area opens, but no link banner is placed without a loaded banner.
		Assert.Equal("area_0 area_11 area_20", Example.OnScreen());
		Assert.Null(GameObject.Find("link_banner"));

		// With no banner id, the top banner opens the default address as it is.
		Tap(400, 230);
		Tap(240, 40);
		Assert.Contains("OpenURL: http://www.yahoo.co.jp", output.ToString());
	}

	[Fact]
	public void LogoLeadsToTheAdvertWhoseOkButtonOpensTheTitleMenu()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		ServePng("resource/bunner/b1.png");

		// The logo stays alone after 150 frames; by 240 the advert area is shown with the link
		// banner, and BGM01 plays.
		Example.Play(150);
		Assert.Equal("area_20", Example.OnScreen());
		Example.Play(90);
		Assert.Equal("area_0 area_11 area_20", Example.OnScreen());
		Assert.NotNull(GameObject.Find("link_banner"));
		Assert.Equal("BGM01", Audio("HF_soundutil").clip.name);
		Assert.True(Audio("HF_soundutil").isPlaying);

		Tap(400, 230);
		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());
	}

	[Fact]
	public void TapOnTheAdvertAndAppInfoOpenTheStudioUrl()
	{
		Serve("m_index.php/server_data/start_server_connect", REPLY);
		Example.Play(240);

		// The advert and the app info button open the same address and leave the title menu in
		// view.
		Tap(240, 400);
		Assert.Contains("OpenURL: http://www.game-studio.example/sp/", output.ToString());
		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());

		// Clearing the output makes the second check see only the second tap.
		output.GetStringBuilder().Clear();
		Tap(240, 590);
		Assert.Contains("OpenURL: http://www.game-studio.example/sp/", output.ToString());
		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());
	}

	[Fact]
	public void HelpOpensFromTheTitleMenuAndItsBackButtonReturns()
	{
		StartToTitleMenu();

		Tap(240, 520);
		Assert.Equal("area_3 area_20", Example.OnScreen());

		Tap(440, 690);
		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesTheBgm()
	{
		StartToTitleMenu();
		AudioSource bgm = Audio("HF_soundutil");
		Assert.True(bgm.isPlaying);

		// The first tap stops the BGM while sound_play_flag reads true; the second restarts BGM01.
		Tap(35, 695);
		Assert.False(bgm.isPlaying);
		Assert.True(GameObject.Find("DP_main").GetComponent<DP_main>().sound_play_flag);

		Tap(35, 695);
		Assert.True(bgm.isPlaying);
		Assert.Equal("BGM01", bgm.clip.name);
	}

	[Fact]
	public void TapOnTheTopBannerOpensTheStoreUrlWithTheServersBannerId()
	{
		StartToTitleMenu();

		// The banner id from REPLY is appended to the store address.
		Tap(240, 40);

		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.test.puzzle", output.ToString());
	}
}
