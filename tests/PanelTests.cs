// Jobs 15-27 beside the flight: damage drain, the panel, the exit prompt, the joystick, the camera
// and the small scripts.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Play, which starts the game on a fresh temporary PlayerPrefs file, and
/// the using block deletes that file on Dispose; Play's assembly attribute turns off parallel runs,
/// so tests never share the game at once.
/// </summary>
public class PanelTests
{
	[Fact]
	public void Damage_DrainsWhileNoSparksShow()
	{
		using (var play = new Play())
		{
			// Flies at the same target as IntoObstacle but 10 frames shorter, so the helicopter is
			// hurt and sparking while damage is still between 1 and 49.
			play.Run(Play.Level1).Hover(-9, -17, 190);
			Assert.True(Play.Shown("iskry"));
			Assert.InRange(Play.Store.damage, 1, 49);
			play.Hover(-6, -11, 40);
			Assert.False(Play.Shown("iskry"));
			// Until checks the condition before each of the 60 frames and once more after the
			// last, so the drain to zero must finish within that span.
			Assert.True(play.Until(() => Play.Store.damage == 0, 60));
			Assert.Empty(Play.Find("heli").GetComponent<LineRenderer>().positions);
		}
	}

	[Fact]
	public void Pause_EscapeOrMenuOpensThePanelAndEscapeOrNextResumes()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 100;key Escape;wait 30");
			// The panel leaves time at 0.001 rather than 0; the Pause message test below expects
			// exactly 0.
			Assert.Equal(0.001f, Time.timeScale);
			Assert.Equal(0, Play.Find("moved").transform.localPosition.x);
			Assert.True(Play.Shown("renew") && Play.Shown("tomenu") && Play.Shown("next") && Play.Shown("corner"));
			Assert.Equal(0.7f, Play.Alpha("overlay"));
			play.Run("key Escape;wait 30");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(120, Play.Find("moved").transform.localPosition.x);
			play.Run("tap menu_s;wait 30");
			Assert.Equal(0.001f, Time.timeScale);
			play.Run("tap next;wait 60");
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(0, Play.Store.state);
			Assert.False(Play.Shown("overlay"));
		}
	}

	[Theory]
	[InlineData("tap renew_s")]
	[InlineData("key Escape;wait 30;tap renew")]
	public void Restart_FadesToBlackAndReloadsGame(string commands)
	{
		using (var play = new Play())
		{
			// Both command sets end in 28 frames of fade, so the overlay is fully black before the
			// 5 further frames let the scene load.
			play.Run(Play.Level1 + ";wait 100;" + commands + ";wait 28");
			Assert.Equal(1, Play.Alpha("overlay"));
			play.Run("wait 5");
			// Count compares whole output lines, so the two "scene Game" lines are the first level
			// load plus this reload.
			Assert.EndsWith("scene Game\nscene Level_1\n", play.Output);
			Assert.Equal(2, play.Count("scene Game"));
		}
	}

	[Fact]
	public void ToMenu_FadesToBlackAndLoadsMenu()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 100;key Escape;wait 30;tap tomenu;wait 28");
			Assert.Equal(1, Play.Alpha("overlay"));
			play.Run("wait 5");
			Assert.EndsWith("scene Menu\n", play.Output);
		}
	}

	[Fact]
	public void Next_AfterTheFinishLoadsTheNextLevel()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox().ToSlot().ToFinish().Run("tap next;wait 40");
			Assert.EndsWith("scene Game\nscene Level_2\n", play.Output);
			Assert.Equal(2, Play.Store.current_level);
		}
	}

	[Fact]
	public void Next_PastTheLastLevelLoadsMenu()
	{
		// The saved text becomes "played_levels\tint\t29" in the prefs file, which is enough for
		// level 30's button to be tapped below.
		using (var play = new Play("played_levels int 29"))
		{
			play.Run("wait 60;tap 700,400;wait 60;drag 700,400 -100;wait 60;tap but_lev_30;wait 40");
			Assert.Equal(30, Play.Store.current_level);
			play.ToBox().ToSlot().ToFinish().Run("tap next;wait 40");
			Assert.EndsWith("scene Menu\n", play.Output);
		}
	}

	[Fact]
	public void Next_DimmedAfterACrashDoesNothing()
	{
		using (var play = new Play())
		{
			// After the crash, 250 frames pass before the tap, and state stays 1 because the
			// dimmed button leaves the scene unchanged.
			play.Run(Play.Level1).IntoObstacle().Run("wait 250;tap next;wait 40");
			Assert.Equal(1, play.Count("scene Game"));
			Assert.Equal(1, Play.Store.state);
		}
	}

	[Fact]
	public void ExitPrompt_CornerOnThePanelOpensItAndALeftTapQuits()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 60;key Escape;wait 30;tap corner;wait 30");
			Assert.Equal(3, Play.Store.state);
			Assert.True(Play.Shown("exitpromt"));
			// The last argument is the decimal precision, so the prompt's y must be 0 to four
			// places.
			Assert.Equal(0, Play.At("exitpromt").y, 4);
			// With the default 1280-pixel width, x 100 is on the left side of the screen, and the
			// theory below uses x 1000 for the right side.
			play.Run("tap 100,300");
			Assert.EndsWith("quit\n", play.Output);
		}
	}

	[Theory]
	[InlineData("tap 1000,300")]
	[InlineData("key Escape")]
	public void ExitPrompt_RightTapOrEscapeResumesPlay(string answer)
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 60;key Escape;wait 30;tap corner;wait 30;" + answer + ";wait 60");
			Assert.Equal(0, Play.Store.state);
			Assert.Equal(1, Time.timeScale);
			Assert.False(Play.Shown("exitpromt"));
			Assert.DoesNotContain("quit", play.Output);
		}
	}

	[Fact]
	public void ExitPrompt_AfterACrashARightTapBringsThePanelBack()
	{
		using (var play = new Play())
		{
			// A right tap on the prompt after a crash returns to state 1 with the panel slid back
			// to x 0, not to play as in the paused case.
			play.Run(Play.Level1).IntoObstacle().Run("wait 250;tap corner;wait 30;tap 1000,300;wait 60");
			Assert.Equal(1, Play.Store.state);
			Assert.Equal(0, Play.Find("moved").transform.localPosition.x);
		}
	}

	[Fact]
	public void Joystick_StickUnderTheFingerSteersAndResetsOnRelease()
	{
		// Saved as a string pref, this selects the on-screen joystick instead of tilt steering.
		using (var play = new Play("control_type string joy"))
		{
			play.Run(Play.Level1 + ";wait 40");
			Vector3 start = Play.At("heli");
			play.Run("hold joy_left 150 60 60");
			Assert.True(Play.At("heli").y > start.y + 1);
			Assert.True(Play.At("heli").x > start.x + 1);
			Assert.Equal(new Vector3(13, 13, 1), Play.Find("joy_left").transform.localScale);
			play.Run("wait 60");
			Assert.Equal(0, Play.Alpha("joy_left"));
		}
	}

	[Fact]
	public void Camera_FollowsSidewaysBetweenTheMarkers()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).Hover(8.5f, -17.6f, 300).Run("wait 50");
			Assert.Equal(Play.At("heli").x, Play.CameraX, 1);
			Assert.Equal(0, Camera.main.transform.position.y);
			play.Hover(-20, -12, 400);
			// Half the view width in world units is the right screen edge minus the camera's x;
			// near the left marker the camera stops so the view's left edge rests on it.
			float half = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - Play.CameraX;
			Assert.Equal(Play.At("left").x + half, Play.CameraX, 2);
		}
	}

	[Fact]
	public void Parallax_LayerMovesByItsFactorTimesTheCameraX()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).Hover(8.5f, -17.6f, 200);
			Assert.True(Play.CameraX > 2);
			// Checked to four decimals: with the camera at x 4, the layer sits at x 2.
			Assert.Equal(0.5f * Play.CameraX, Play.At("back").x, 4);
		}
	}

	[Fact]
	public void ArrowFade_ABoxTouchingTheArrowAndAnyTouchOfTheBackArrow()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox();
			Animation arrow = Play.Find("arrow").animation, back = Play.Find("arrow_back").animation;
			Assert.False(arrow.isPlaying);
			// Seen with 150 frames makes 30 checks, one after each 5-frame flight.
			Assert.True(Seen(play, p => arrow.playing == "arrow_fade", 8.5f, -17.6f, 150));
			Assert.Equal("arrow_show", back.playing);
			Assert.True(Seen(play, p => back.playing == "arrow_fade", 1, -18.3f, 200));
		}
	}

	/// <summary>Whether the condition held at some point of the flight.</summary>
	static bool Seen(Play play, System.Func<Play, bool> condition, float x, float y, int frames)
	{
		// The flag is OR-ed rather than returned early, so the whole flight always runs; a count
		// not divisible by 5 rounds up, 152 becoming 31 chunks or 155 frames.
		bool seen = false;
		for (int i = 0; i < frames; i += 5)
			seen |= condition(play.Hover(x, y, 5));
		return seen;
	}

	[Fact]
	public void AnimTimer_HiddenUntilItsDelayThenPlaysAndShows()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 1");
			Assert.False(Play.Shown("hint"));
			Assert.False(Play.Find("hint").animation.isPlaying);
			play.Run("wait 100");
			Assert.True(Play.Shown("hint"));
			Assert.True(Play.Find("hint").animation.isPlaying);
		}
	}

	[Fact]
	public void Tween_PulsesTheScaleToItsTargetAndBackForever()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1);
			Transform finish = Play.Find("finish").transform;
			for (int i = 0; i < 3; i++)
			{
				// Three full pulses are required, each given 30 frames to reach the stretched
				// scale and 30 to return.
				Assert.True(play.Until(() => finish.localScale.Equals(new Vector3(3.6f, 1.2f, 1)), 30));
				Assert.True(play.Until(() => finish.localScale.Equals(new Vector3(3, 1, 1)), 30));
			}
		}
	}

	[Fact]
	public void Helper_ShowsOneHintTreeAtEachCallAndHideAllHidesATree()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";send camera Helper");
			Assert.True(Play.Shown("finger_2") && Play.Child("finger_2", "tip").renderer.enabled);
			Assert.False(Play.Shown("finger_3"));
			play.Run("send camera Helper");
			Assert.True(Play.Shown("finger_3"));
			// HideAll is called directly on the store, and it must hide the child tip's renderer
			// as well as the tree's root.
			Play.Store.HideAll(Play.Find("finger_2"));
			Assert.False(Play.Shown("finger_2") || Play.Child("finger_2", "tip").renderer.enabled);
		}
	}

	[Fact]
	public void Pause_ByMessageFreezesTimeOnlyUnderThePauseDim()
	{
		using (var play = new Play())
		{
			// Without the pause panel, the message leaves time running at 1.
			play.Run(Play.Level1 + ";wait 100;send camera Pause");
			Assert.Equal(1, Time.timeScale);
			play.Run("key Escape;wait 30;send camera Pause");
			Assert.Equal(0, Time.timeScale);
			// Only 5 frames after the second Escape, a Pause message sent to the helicopter still
			// finds time at 0.
			play.Run("key Escape;wait 5;send heli Pause");
			Assert.Equal(0, Time.timeScale);
		}
	}
}
