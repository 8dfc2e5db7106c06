// Jobs 1-8: the start and the menu (DontDestroy.cs, menu.cs).
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// A 1280 by 720 screen must give landscape and 720 by 720 portrait. In both, the output must
	/// be exactly the Boot and then Menu scene lines, with sleep disabled.
	/// </summary>
	[Theory]
	[InlineData(1280, 720, ScreenOrientation.LandscapeLeft)]
	[InlineData(720, 720, ScreenOrientation.Portrait)]
	public void Start_KeepsTheStoreSetsTheScreenAndLoadsMenu(int width, int height, ScreenOrientation orientation)
	{
		using (var play = new Play("", width, height))
		{
			play.Run("wait 3");
			Assert.Equal("scene Boot\nscene Menu\n", play.Output);
			Assert.NotNull(Play.Find("GlobalStore"));
			Assert.Equal(orientation, Screen.orientation);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		}
	}

	[Fact]
	public void Title_FadesInSlidesInAndPlacesItemsByTheEdges()
	{
		using (var play = new Play())
		{
			play.Run("wait 25");
			// At frame 25 the overlay is mid-fade, and by frame 105 it must be fully clear.
			Assert.InRange(Play.Alpha("overlay"), 0.01f, 0.99f);
			play.Run("wait 80");
			Assert.Equal(0, Play.Alpha("overlay"));
			Assert.Equal(8.983036f, Play.At("logo").y, 4);
			Assert.Equal(-6.454659f, Play.At("touch").y, 4);
			Assert.Equal(-27.90076f, Play.At("copyright").y, 4);
			// rate_app and props_s sit 1.65 (5.5 * 0.3) in from the left and right edges, and
			// back1 is stretched to right / 0.75 in x.
			float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
			Assert.Equal(right, Play.At("corner").x);
			Assert.Equal(-right + 5.5f * 0.3f, Play.At("rate_app").x, 4);
			Assert.Equal(right - 5.5f * 0.3f, Play.At("props_s").x, 4);
			Assert.Equal(right / (2.5f * 0.3f), Play.Find("back1").transform.localScale.x, 4);
			Assert.Equal(Play.CameraX, Play.At("exitpromt").x);
		}
	}

	[Fact]
	public void Title_SquareScreenShrinksAndShiftsThePanels()
	{
		using (var play = new Play("", 720, 720))
		{
			play.Run("wait 3");
			// On a square screen levels_1 and levels_2 move to -122 and -254 and Properties to
			// 110. The last two are scaled to 0.75 and 0.65.
			Assert.Equal(new Vector3(-122, 0, 0), Play.At("levels_1"));
			Assert.Equal(new Vector3(-254, 0, 0), Play.At("levels_2"));
			Assert.Equal(new Vector3(110, 0, 0), Play.At("Properties"));
			Assert.Equal(new Vector3(0.75f, 0.75f, 1), Play.Find("levels_2").transform.localScale);
			Assert.Equal(new Vector3(0.65f, 0.65f, 1), Play.Find("Properties").transform.localScale);
		}
	}

	static string Stars(int level)
	{
		// Reads a level button's three star glows as a string, such as **- when only the first two
		// are on.
		return string.Concat(Enumerable.Range(1, 3).Select(s => Play.Child("but_lev_" + level, "star_glow_" + s).renderer.enabled ? "*" : "-"));
	}

	static bool Unlocked(int level)
	{
		// Every call also asserts that a white number and a hidden red glow agree, so a button is
		// never half locked.
		bool white = Play.Child("but_lev_" + level, "number").renderer.material.color.Equals(Color.white);
		Assert.Equal(white, !Play.Child("but_lev_" + level, "glow_red").renderer.enabled);
		return white;
	}

	[Fact]
	public void LevelButtons_ShowStarsBySavedScoreAndUnlockTheNextLevel()
	{
		// Scores 0.3, 0.5, 1 and 0 must give one, two, three and no stars. Four played levels
		// unlock buttons 1 to 5 and leave 6 locked.
		using (var play = new Play("played_levels int 4;level_score_1 float 0.3;level_score_2 float 0.5;level_score_3 float 1;level_score_4 float 0"))
		{
			play.Run("wait 3");
			Assert.Equal(new[] { "*--", "**-", "***", "---" }, new[] { 1, 2, 3, 4 }.Select(Stars));
			Assert.All(new[] { 1, 2, 3, 4, 5 }, level => Assert.True(Unlocked(level)));
			Assert.False(Unlocked(6));
			Assert.Equal("---", Stars(5));
		}
	}

	[Fact]
	public void LevelButtons_MorePlayedLevelsThanButtonsUnlockTheLast()
	{
		using (var play = new Play("played_levels int 40"))
		{
			play.Run("wait 3");
			// A saved 40 is cut to 29, and that still unlocks button 30 by the same
			// played-plus-one rule.
			Assert.Equal(29, Play.Store.played_levels);
			Assert.True(Unlocked(30));
		}
	}

	[Fact]
	public void Pages_EmptyTapOpensLevelsAndSwipesTurnPages()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap 700,400;wait 60");
			// Pages are 132 units of camera x apart. An empty tap goes to -132, a -100 pixel drag
			// to -264, and +100 drags back to -132 and then 0.
			Assert.Equal(-132, Play.CameraX);
			Assert.Equal(0, Play.Find("pages").transform.localPosition.y);
			play.Run("drag 700,400 -100;wait 60");
			Assert.Equal(-264, Play.CameraX);
			Assert.True(Play.Shown("point2g"));
			Assert.False(Play.Shown("point1g"));
			play.Run("drag 700,400 100;wait 60");
			Assert.Equal(-132, Play.CameraX);
			Assert.True(Play.Shown("point1g"));
			play.Run("drag 700,400 100;wait 60");
			Assert.Equal(0, Play.CameraX);
		}
	}

	[Fact]
	public void Pages_NoEmptyTapOrSwipeWhileSettingsAreOpen()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap props_s;wait 60;tap 900,600;wait 60;drag 700,400 -100;wait 60");
			// While settings are open, neither the empty tap nor the swipe may move the camera
			// from 0.
			Assert.Equal(0, Play.CameraX);
		}
	}

	[Theory]
	[InlineData("control_gyro", "accel", "glow_accel")]
	[InlineData("control_keys", "keys", "glow_keys")]
	[InlineData("control_joystik", "joy", "glow_joy")]
	public void Settings_ChoiceLightsItsGlowClosesThePanelAndIsRestored(string control, string type, string glow)
	{
		using (var play = new Play("control_type string none"))
		{
			play.Run("wait 60;tap props_s;wait 60");
			// Properties stands at x 0 while open and at 100 once a control is chosen.
			Assert.Equal(0, Play.At("Properties").x);
			play.Run("tap " + control + ";wait 60");
			Assert.Equal(type, Play.Store.control_type);
			Assert.Equal(100, Play.At("Properties").x);
			Assert.Equal(Color.white, Play.Find(control).renderer.material.color);
			// After Restart, only the chosen control's glow may show.
			play.Restart().Run("wait 3");
			Assert.Equal(type, Play.Store.control_type);
			foreach (string g in new[] { "glow_accel", "glow_keys", "glow_joy" })
				Assert.Equal(g == glow, Play.Shown(g));
		}
	}

	[Theory]
	[InlineData(100, 1.75f)]
	[InlineData(-100, 0.25f)]
	public void Sensitivity_DragSetsABoundedValueThatTheNextStartRestores(int pixels, float sensitivity)
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap props_s;wait 60;drag line_point " + pixels);
			// A 100 pixel drag either way sets 1.75 or 0.25. After a restart the point sits at (s
			// - 1) / 5, which is 0.15 or -0.15.
			Assert.Equal(sensitivity, Play.Store.control_sensitivity, 4);
			play.Run("key Escape;wait 30;tap 100,300");
			play.Restart().Run("wait 3");
			Assert.Equal(sensitivity, Play.Store.control_sensitivity, 4);
			Assert.Equal((sensitivity - 1) / 5, Play.Find("line_point").transform.localPosition.x, 4);
		}
	}

	[Fact]
	public void PlayLevel_UnlockedButtonFadesToBlackAndLoadsGame()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap 700,400;wait 60;tap but_lev_1;wait 30");
			// Thirty frames after the tap the overlay is fully black, but Game loads only 10
			// frames later, with current_level set to 1.
			Assert.Equal(1, Play.Alpha("overlay"));
			Assert.DoesNotContain("scene Game", play.Output);
			play.Run("wait 10");
			Assert.EndsWith("scene Game\nscene Level_1\n", play.Output);
			Assert.Equal(1, Play.Store.current_level);
		}
	}

	[Fact]
	public void PlayLevel_LockedButtonDoesNothing()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap 700,400;wait 60;tap but_lev_2;wait 60");
			Assert.DoesNotContain("scene Game", play.Output);
			// A locked button must leave the overlay clear and load nothing.
			Assert.Equal(0, Play.Alpha("overlay"));
		}
	}

	[Fact]
	public void ExitPrompt_CornerSlidesItInAndALeftReleaseQuits()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;tap corner;wait 30");
			Assert.True(Play.Shown("exitpromt"));
			Assert.Equal(0, Play.At("exitpromt").y, 4);
			// The prompt must come to y 0 with the overlay at 0.7, and a release at x 100 must end
			// the output with quit.
			Assert.Equal(0.7f, Play.Alpha("overlay"));
			play.Run("tap 100,300");
			Assert.EndsWith("quit\n", play.Output);
		}
	}

	[Fact]
	public void ExitPrompt_RightReleaseOrEscapeClosesItAndPressesNothingBelow()
	{
		using (var play = new Play())
		{
			play.Run("wait 60;key Escape;wait 30;tap 1000,300;wait 60");
			Assert.False(Play.Shown("exitpromt"));
			Assert.Equal(0, Play.Alpha("overlay"));
			// A release at x 1000 closes the prompt. The camera staying at 0 shows that the
			// release was not also taken as an empty tap.
			Assert.Equal(0, Play.CameraX);
			play.Run("key Escape;wait 30");
			Assert.True(Play.Shown("exitpromt"));
			play.Run("key Escape;wait 60");
			Assert.False(Play.Shown("exitpromt"));
			Assert.DoesNotContain("quit", play.Output);
		}
	}
}
