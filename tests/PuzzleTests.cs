using System;
using UnityEngine;
using Xunit;

// Jobs 5-7: stage select, the puzzle with its clear and gallery, and time over.
public class PuzzleTests : GameTest
{
	// The start layouts of stages 1-3 (0 is the gap).
	static readonly int[][] LAYOUT = {
		new int[] { 0, 2, 3, 1, 8, 5, 4, 7, 6 },
		new int[] { 1, 2, 4, 0, 6, 7, 3, 8, 5, 14, 10, 12, 9, 13, 11, 15 },
		new int[] { 1, 8, 2, 3, 5, 11, 6, 9, 4, 10, 16, 7, 13, 19, 14, 21, 12, 18, 24, 15, 0, 17, 22, 23, 20 },
	};

	// The title menu, then stage select, whose buttons slide in.
	void OpenStageSelect()
	{
		// The title menu opens first, and the stage select button sits at (240, 450) on it.
		StartToTitleMenu();
		Tap(240, 450);
		// 40 frames let the stage buttons finish sliding in before anything taps them.
		Example.Play(40);
	}

	// Stage select, then the stage's button.
	void StartStage(int stage)
	{
		OpenStageSelect();
		// The buttons are 82 apart from y 400, so stage 3 is at y 564.
		Tap(150, 400 + 82 * (stage - 1));
	}

	// A drag from the middle of panel (column, row) of a 3 x 3 board, in two steps, then let go.
	static void Drag(int column, int row, float dx, float dy)
	{
		// The board is 418 wide from (32, 134), so a span is about 139.33 and panel (1, 1) is
		// centred at about (241, 343).
		float span = 418f / 3;
		float x = 32 + span * column + span / 2;
		float y = 134 + span * row + span / 2;
		// Here y runs down from the top, and each touch takes 720 - y.
		Example.Play(1, x, 720 - y);
		// This is the halfway point, so the panel is dragged rather than jumping.
		Example.Play(1, x + dx / 2, 720 - (y + dy / 2));
		Example.Play(1, x + dx, 720 - (y + dy));
		// A frame with no position lets go.
		Example.Play(1);
	}

	static Vector3 Panel(int no)
	{
		return Scene("PageScroll/stage/P" + no.ToString("00")).localPosition;
	}

	static void AssertPanelAt(int no, int column, int row, int size)
	{
		// A panel's offset is minus its column and row times the span. On a 4 x 4 board, column 2
		// gives x -209.
		Assert.Equal(-(column * (418f / size)), Panel(no).x, 3);
		Assert.Equal(-(row * (418f / size)), Panel(no).y, 3);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void EachStageButtonStartsThatStageOnItsBoard(int stage)
	{
		StartStage(stage);

		Assert.Equal("area_0 stage", Example.OnScreen());
		Assert.Equal(stage, GameObject.Find("DP_main").GetComponent<DP_main>()._stage);
		Assert.Equal("BGM0" + (stage + 2), Audio("HF_soundutil").clip.name);
		// Stage 1 is 3 x 3 and stage 3 is 5 x 5.
		int size = stage + 2;
		for (int i = 0; i < size * size; i++)
			if (LAYOUT[stage - 1][i] != 0) AssertPanelAt(LAYOUT[stage - 1][i], i % size, i / size, size);
		// No layout holds the number size * size, and that panel waits off the board at x 1024.
		Assert.Equal(1024, Panel(size * size).x);
	}

	[Fact]
	public void StageSelectsBackButtonReturnsToTheTitleMenu()
	{
		OpenStageSelect();
		Assert.Equal("area_0 area_2 area_20", Example.OnScreen());
		// The balls are laid out at their new x and y, not at their z.
		Transform ball = Scene("PageScroll/area_1/object00");
		Assert.NotEqual(new Vector3(1, 1, 1), ball.localPosition);

		// Let go of back: the balls are laid out again, hold still for ANI_TIME, then move on every frame.
		Example.Play(2, 440, 720 - 690);
		Example.Play(1);
		Vector3 laid = ball.localPosition;
		// This is the frame that holds still.
		Example.Play(1);
		Assert.Equal(laid.x, ball.localPosition.x);
		Assert.Equal(laid.y, ball.localPosition.y);
		Example.Play(1);
		Assert.NotEqual(laid.x, ball.localPosition.x);

		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());
	}

	[Fact]
	public void OnlyAPanelBesideTheGapSlidesAndOnlyPastAThirdOfASpan()
	{
		StartStage(1);
		// Drags start after the same 120 frames that come before the timer in the time over test.
		Example.Play(120);
		AudioSource se = Audio("HF_soundbox");

		// The gap starts at (0, 0), and 8 is in the middle with no gap beside it.
		Drag(1, 1, 0, -150);	// 8: no gap beside it
		Example.Play(10);
		AssertPanelAt(8, 1, 1, 3);
		Assert.Equal("SE01", se.clip.name);

		// A third of a span is about 46.4, so 30 springs back and 60 finishes the move.
		Drag(0, 1, 0, -30);		// 1 up, let go before a third of a span: back
		Example.Play(10);
		AssertPanelAt(1, 0, 1, 3);
		Assert.Equal("SE01", se.clip.name);

		Drag(0, 1, 0, -60);		// 1 up, let go past a third: it finishes the move
		Example.Play(10);
		AssertPanelAt(1, 0, 0, 3);
		Assert.Equal("SE03", se.clip.name);

		// 1 has moved up, so the gap is at (0, 1). A drag longer than a span still stops one span
		// on, with no frames to settle.
		Drag(0, 2, 0, -150);	// 4 up, more than a span
		AssertPanelAt(4, 0, 1, 3);
	}

	[Fact]
	public void SixDragsSolveStageOneThenTheGalleryLeadsBackToStageSelect()
	{
		StartStage(1);
		Example.Play(120);

		Drag(0, 1, 0, -150);	// 1 up
		Drag(0, 2, 0, -150);	// 4 up
		Drag(1, 2, -150, 0);	// 7 left
		Drag(1, 1, 0, 150);		// 8 down
		Drag(2, 1, -150, 0);	// 5 left
		Drag(2, 2, 0, -150);	// 6 up

		Assert.Contains("CLEAR!", output.ToString());
		// A clear sets end_task_mode to 1, and time over leaves it at 0.
		Assert.Equal(1, GameObject.Find("DP_main").GetComponent<DP_main>().end_task_mode);
		Assert.Equal("SE06", Audio("HF_soundbox").clip.name);
		// Panel 9, which waited off the board, now stands in the last place.
		for (int no = 1; no <= 9; no++) AssertPanelAt(no, (no - 1) % 3, (no - 1) / 3, 3);

		// After 150 frames the gallery shows with BGM06.
		Example.Play(150);
		Assert.Equal("BGM06", Audio("HF_soundutil").clip.name);
		Assert.True(Scene("PageScroll/area_0/button2").gameObject.active);

		Tap(110, 615);
		Assert.Contains("OpenURL: http://puzzle-maker.example/", output.ToString());

		Tap(370, 615);
		Assert.Equal("area_0 area_2 area_20", Example.OnScreen());
	}

	[Fact]
	public void TimeRunsOutWithNoMoveAndATapReturnsToTheTitleMenu()
	{
		StartStage(1);
		// Another 250 frames after the start's 120 reach the point where the SE08 loop plays.
		Example.Play(120 + 250);
		AudioSource loop = Audio("HF_soundbox2");
		Assert.Equal("SE08", loop.clip.name);
		Assert.True(loop.isPlaying);

		Example.Play(60);
		Assert.False(loop.isPlaying);
		Assert.Equal("SE07", Audio("HF_soundbox").clip.name);
		Assert.Equal(0, GameObject.Find("DP_main").GetComponent<DP_main>().end_task_mode);

		Example.Play(120);
		Tap(240, 400);
		Assert.Equal("area_0 area_1 area_20", Example.OnScreen());
	}
}
