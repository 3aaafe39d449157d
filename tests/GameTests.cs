/*
 * Plays the game through Program.Command in xUnit facts and reads the results back with
 * GameObject.Find and RecordData.Instance. Every fact starts at MainMenu through the constructor.
 * It reaches a chosen level by loading Game again until the random pick matches.
 * RecordData.Instance is static and Load keeps objects marked kept, so the score carries over from
 * fact to fact; facts therefore compare it with a value read after their level starts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is static: these tests share one class, so they run one at a time.
public class GameTests {

	/// <summary>
	/// Begin registers the scenes again and loads MainMenu over whatever the last fact left.
	/// </summary>
	public GameTests () {
		Program.Begin();
	}

	#region Helpers
	static void Run (params string[] commands) {
		foreach (string command in commands) Program.Command(command);
	}

	/// <summary>
	/// Throws NullReferenceException when no active object has that name.
	/// </summary>
	static T Get<T> (string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	static int Score { get { return RecordData.Instance.score; } }

	/// <summary>
	/// wait 0.04 is two frames: the first builds Game at its end and the second runs Start.
	/// pastLevel is then read as the level this round picked.
	/// </summary>
	static int NewRound () {
		Application.LoadLevel("Game");
		Run("wait 0.04");
		return RecordData.Instance.pastLevel;
	}

	// A level is played by loading Game until GameManager picks it.
	static void Play (int level) {
		// Loops until the random pick hits the level; a pick never repeats the last one, so each
		// pass is a fresh round.
		while (NewRound() != level) { }
	}

	// Clicks as the bar passes through Area, the given number of passes and times each pass.
	static void ClickInArea (int passes, int clicks) {
		// Area sits at x = 0 and the boxes overlap while the distance is under 1, so clicks fall
		// inside while the bar is within 0.5 of the centre. Waiting until the bar is 1.5 away
		// makes the next pass a new one. The clicks land at the last mouse position.
		Transform bar = GameObject.Find("MovingBar").transform;
		for (int pass = 0; pass < passes; pass++) {
			while (Math.Abs(bar.position.x) > 0.5f) Run("wait 0.02");
			for (int i = 0; i < clicks; i++) Run("click");
			Assert.Equal("level3_2", Get<SpriteRenderer>("level3Pic").sprite.name);
			while (Math.Abs(bar.position.x) < 1.5f) Run("wait 0.02");
		}
	}
	#endregion

	[Fact]
	public void MenuCrowdAlternatesAndStartOpensThePopupWhoseButtonLoadsGame () {
		UISprite people = Get<UISprite>("people");
		Assert.Equal("CHHH_1", people.spriteName);
		Run("wait 0.3");
		Assert.Equal("CHHH_2", people.spriteName);
		Run("wait 0.3");
		Assert.Equal("CHHH_1", people.spriteName);
		Run("click buttonStart");
		Run("click popupStartButton", "wait 0.04");
		Assert.NotNull(GameObject.Find("GameManager"));
	}

	[Fact]
	public void RoundShowsTheScoreRunsTheTimerAndBackKeepsTheScoreAndItsOneHolder () {
		RecordData.Instance.score = 300;
		Play(1);
		Assert.Equal("300", Get<UILabel>("labelScore").text);
		float fill = Get<UISprite>("TimerBar").fillAmount;
		Run("wait 0.5");
		Assert.True(Get<UISprite>("TimerBar").fillAmount < fill);
		Run("click buttonBack", "wait 0.04");
		Assert.NotNull(GameObject.Find("buttonStart"));
		Assert.Equal(300, Score);
		// Going back must leave exactly one active object named _Data.
		Assert.Single(Engine.Active, o => o.name == "_Data");
	}

	[Fact]
	public void ANewRoundNeverPicksTheLastLevel () {
		for (int i = 0; i < 40; i++) {
			int last = RecordData.Instance.pastLevel;
			int level = NewRound();
			Assert.NotEqual(last, level);
			Assert.InRange(level, 1, 4);
		}
	}

	[Fact]
	public void Level1HolesDraggedOffThePathLetThePlayerReachEnd () {
		Play(1);
		int before = Score;
		foreach (GameObject hole in GameObject.FindGameObjectsWithTag("Hole")) {
			Assert.InRange(hole.transform.position.x, -3f, 3f);
			Assert.InRange(hole.transform.position.y, -0.3f, 0.3f);
		}
		// Three drags lift every hole to y = 3, off the path at y = 0.
		Run("drag hole1 -2 3", "drag hole2 0 3", "drag hole3 2 3");
		Assert.Equal(3f, GameObject.Find("hole2").transform.position.y, 3);
		// By now a drag must have no effect: hole1 is expected to stay at y = 3.
		Run("wait 2", "drag hole1 -2 0");
		Assert.Equal(3f, GameObject.Find("hole1").transform.position.y, 3);
		Run("wait 3");
		Assert.Equal(before + 100, Score);
	}

	[Fact]
	public void Level1HoleSwallowsThePlayerAndTheLossSetsTheLabelAtOnce () {
		Play(1);
		int before = Score;
		// hole3 stays on the path, so within 6 s the player shrinks below 0.1 and the score drops
		// by 100.
		Run("drag hole1 -2 3", "drag hole2 0 3", "wait 6");
		Assert.True(GameObject.Find("player").transform.localScale.x < 0.1f);
		Assert.Equal(before - 100, Score);
		Assert.Equal(Score.ToString(), Get<UILabel>("labelScore").text);
	}

	[Fact]
	public void Level2ClicksFillTheBarsAndScaleTheSymbolUntilAWin () {
		Play(2);
		int before = Score;
		Run("click");
		// A single click is expected to give 0.2; six clicks in all bring proDegree to 1, where
		// its value clamps.
		Assert.Equal(0.2f, Get<UISprite>("level2Bar").fillAmount, 3);
		Assert.Equal(0.2f, Get<Transform>("level2OtherManSymb").localScale.x, 3);
		Run("click", "click", "click", "click", "click");
		Assert.Equal(1f, Get<UIProgressBar>("proDegree").value);
		Run("wait 1.1");
		Assert.Equal(before + 100, Score);
	}

	[Fact]
	public void Level2TimeUpTurnsTheOtherManBad () {
		Play(2);
		int before = Score;
		Run("wait 3.1");
		Assert.Equal("level2OtherManBad", Get<SpriteRenderer>("level2OtherMan").sprite.name);
		Assert.Equal(before - 100, Score);
	}

	[Fact]
	public void Level3ThreeHitsWinAfterTheBarStops () {
		Play(3);
		int before = Score;
		Assert.Null(GameObject.Find("TimerBar"));
		ClickInArea(3, 1);
		Run("wait 1.5");
		Transform bar = GameObject.Find("MovingBar").transform;
		float stopped = bar.position.x;
		Run("wait 0.5");
		Assert.Equal(stopped, bar.position.x);
		Assert.Null(GameObject.Find("endMask1"));
		Assert.NotNull(GameObject.Find("winAnim"));
		Run("wait 3");
		Assert.Equal(before + 100, Score);
	}

	[Fact]
	public void Level3CountsOneHitAPassThroughArea () {
		Play(3);
		int before = Score;
		// Two clicks on each of two passes count as two hits, short of the three that win.
		ClickInArea(2, 2);
		Run("wait 6");
		Assert.NotNull(GameObject.Find("loseAnim"));
		Assert.Equal(before - 100, Score);
	}

	[Fact]
	public void Level4ClicksShowTheTenPicturesAndTheTenthWins () {
		Play(4);
		int before = Score;
		// Nine clicks step from pic1 to pic10, each checked a frame later.
		for (int i = 2; i <= 10; i++) {
			Run("click", "wait 0.02");
			Assert.Equal("pic" + i, Get<SpriteRenderer>("level4Pic").sprite.name);
		}
		Assert.NotNull(GameObject.Find("level4_Win"));
		Run("wait 1");
		Assert.Equal(before + 100, Score);
	}

	[Fact]
	public void Level4TimeUpShowsTheLoseScreen () {
		Play(4);
		int before = Score;
		Run("wait 3.1");
		Assert.NotNull(GameObject.Find("level4_Lose"));
		Assert.Null(GameObject.Find("level4Pic"));
		Assert.Equal(before - 100, Score);
	}

	[Fact]
	public void ScorePopupCountsTheLabelUpThenLoadsTheNextRound () {
		Play(2);
		int before = Score;
		Run("click", "click", "click", "click", "click", "click", "wait 1.1");
		Assert.NotNull(GameObject.Find("UIPopupScore"));
		// The reference is kept so the next load can be seen to replace GameManager.Instance.
		GameManager round = GameManager.Instance;
		Run("wait 2");
		Assert.InRange(int.Parse(Get<UILabel>("labelScore").text), before + 1, before + 99);
		Run("wait 1");
		Assert.Equal((before + 100).ToString(), Get<UILabel>("labelScore").text);
		Run("wait 1.1");
		Assert.NotSame(round, GameManager.Instance);
	}

	[Fact]
	public void ViewportCameraFollowsItsCornersAsTheMainCameraSeesThem () {
		// The main camera shows 600 / (2 * 5) = 60 px per unit around x = 400 px. topLeft at x =
		// -4 lies at 400 - 240 = 160 px, which is 0.2 of 800, and the 6 units between the corners
		// are 360 px, which is 0.6 of 600. After topLeft moves to (-6, 4), that gives 40 px =
		// 0.05, and 7 units = 420 px = 0.7.
		NewRound();
		Camera view = Get<Camera>("UIViewport");
		Assert.Equal(0.2f, view.rect.x, 3);
		Assert.Equal(0.6f, view.rect.height, 3);
		Assert.Equal(0.6f, view.orthographicSize, 3);
		GameObject.Find("topLeft").transform.position = new Vector3(-6, 4, 0);
		Run("wait 0.02");
		Assert.Equal(0.05f, view.rect.x, 3);
		Assert.Equal(0.7f, view.rect.height, 3);
	}
}
