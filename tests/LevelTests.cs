// Jobs 9-27: in a level (start_level.cs, helicopter.cs, menu_over.cs and the small scripts).
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Level distances are checked as multiples of this value, so 9.5f * k is 2.85 and 22 * k is
	/// 6.6.
	/// </summary>
	const float k = 0.3f;

	static Vector3 Heli { get { return Play.At("heli"); } }

	[Fact]
	public void LevelStart_PlacesItemsShowsKeysAndLetsTheHelicopterGo()
	{
		using (var play = new Play("control_type string keys"))
		{
			play.Run(Play.Level1);
			Assert.EndsWith("scene Game\nscene Level_1\n", play.Output);
			// right is the world x of the screen's right edge. The menu icon sits on the mirrored
			// left edge, and the corner sits 36 units inside the right edge.
			float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
			Assert.Equal(-right, Play.At("menu_s").x, 4);
			Assert.Equal(right, Play.At("renew_s").x, 4);
			Assert.Equal(right - 36, Play.At("corner").x, 4);
			Assert.Equal(1, Play.Alpha("button_left"));
			Assert.True(Play.Find("heli").rigidbody.isKinematic);
			play.Run("wait 25");
			// After 25 frames Helicopter must stand at finish + (-0.15, 1.35, 0), compared
			// exactly. By then heli and kruk must no longer be kinematic.
			Assert.Equal(Play.At("finish") + new Vector3(-0.5f * k, 4.5f * k, 0), Play.At("Helicopter"));
			Assert.False(Play.Find("heli").rigidbody.isKinematic);
			Assert.False(Play.Find("kruk").rigidbody.isKinematic);
			play.Run("wait 200");
			// After 200 more frames all three key buttons must be at alpha 0.1, and the rotor
			// sound must be at volume 0.3 to two places.
			Assert.Equal(new[] { 0.1f, 0.1f, 0.1f }, new[] { "button_up", "button_right", "button_left" }.Select(Play.Alpha));
			Assert.False(Play.Shown("overlay"));
			Assert.Equal(0.3f, Play.Find("rotor_sound").audio.volume, 2);
			Assert.False(Play.Shown("joy_left"));
		}
	}

	[Fact]
	public void LevelStart_JoyModeShowsOnlyTheLeftStick()
	{
		using (var play = new Play("control_type string joy"))
		{
			play.Run(Play.Level1 + ";wait 5");
			Assert.True(Play.Shown("joy_left"));
			Assert.False(Play.Shown("joy_right"));
			Assert.False(Play.Shown("button_up"));
		}
	}

	[Theory]
	[InlineData("", "key UpArrow 25", "key RightArrow 100", 1)]
	[InlineData("control_type string keys", "hold button_up 25", "hold button_right 100", 1)]
	[InlineData("", "hold 640,300 25", "tilt -0.3;wait 60", -1)]
	public void Flight_LiftAndSteerByKeysButtonsOrTiltAndTouch(string saved, string lift, string steer, int direction)
	{
		using (var play = new Play(saved))
		{
			play.Run(Play.Level1 + ";wait 40");
			// The lift input must raise heli by more than 0.5. The steer input must then move it
			// over 1 unit in the given direction. In the tilt row, direction -1 turns a move from
			// x to x - 1.2 into 1.2, which passes.
			float y = Heli.y;
			play.Run(lift);
			Assert.True(Heli.y > y + 0.5f);
			float x = Heli.x;
			play.Run(steer);
			Assert.True((Heli.x - x) * direction > 1);
		}
	}

	[Fact]
	public void Flight_NoSteeringWithin9kOfTheFinish()
	{
		using (var play = new Play())
		{
			// Steering right here must leave heli's x equal to Helicopter's to four places, which
			// the name ties to being within 9 k (2.7 units) of the finish.
			play.Run(Play.Level1 + ";wait 40;key RightArrow 60");
			Assert.Equal(Play.At("Helicopter").x, Heli.x, 4);
		}
	}

	[Fact]
	public void Flight_SensitivityScalesSteering()
	{
		var moved = new[] { "0.25", "1.75" }.Select(sensitivity =>
		{
			using (var play = new Play("control_sensitivity float " + sensitivity))
			{
				play.Run(Play.Level1 + ";wait 40;key UpArrow 25");
				float x = Heli.x;
				play.Run("key RightArrow 40");
				return Heli.x - x;
			}
		}).ToArray();
		// The settings differ 7 to 1, but the drift at 1.75 only has to exceed three times the
		// drift at 0.25.
		Assert.True(moved[1] > 3 * moved[0]);
	}

	[Fact]
	public void Flight_SpringHoldsItUnder22k()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40;key UpArrow 500");
			// Holding up for 500 frames must leave heli's height between 6.6 and 9.6.
			Assert.InRange(Heli.y, 22 * k, 22 * k + 3);
		}
	}

	[Fact]
	public void Flight_TurnsAfterMovingTwoUnitsShowingThe3DModel()
	{
		using (var play = new Play())
		{
			// Any helicopter chosen, not only the first, has its side and 3D models.
			play.Run("wait 60;tap 700,400;wait 60");
			// This is set after the level page opens and before but_lev_1 is tapped, so Level_1
			// loads with helicopter 1.
			Play.Store.current_heli = 1;
			play.Run("tap but_lev_1;wait 80;key UpArrow 25;key LeftArrow 60");
			Assert.Null(Play.Find("heli3D1"));
			play.Run("key LeftArrow 60");
			// heli3D1 appears only during the second 60-frame push left, and heli_side only after
			// that. Ten frames later the rotate point must face 179.9 degrees about y.
			Assert.True(play.Until(() => Play.Find("heli3D1") != null, 60));
			Assert.Null(Play.Find("heli_side"));
			Assert.True(play.Until(() => Play.Find("heli_side") != null, 60));
			play.Run("wait 10");
			Assert.Equal(179.9f, Play.Find("rotatepoint").transform.localEulerAngles.y, 2);
		}
	}

	[Fact]
	public void Hook_SlackensNearTheBoxTakesItAndDrawsTheCable()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1);
			helicopter heli = Play.Find("heli").GetComponent<helicopter>();
			// maxDistance is compared exactly with 9.5f * k, so the slack length must come out as
			// that same float.
			Assert.True(play.Until(() => heli.tros.maxDistance == 9.5f * k, 60));
			play.ToBox();
			// Exactly one get_sound line must follow the pick-up; the slot tests expect a second.
			Assert.Equal(1, play.Count("sound get_sound"));
			HingeJoint hinge = Play.Find("box").hingeJoint;
			Assert.Equal(Play.Find("kruk").rigidbody, hinge.connectedBody);
			Assert.False(Play.Shown("kruk"));
			Assert.True(Play.Shown("kruk3_b"));
			// The cable's first point must be exactly the box's position.
			Assert.Equal(Play.At("box"), Play.Find("kruk3_b").GetComponent<LineRenderer>().positions[0]);
		}
	}

	[Fact]
	public void Hook_FarFromTheBoxTheCableIsPulledIn()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).IntoObstacle();
			// Flying into an obstacle instead must pull the cable fully in: maxDistance 0, with
			// kruk at heli's position.
			Assert.Equal(0, Play.Find("heli").GetComponent<helicopter>().tros.maxDistance);
			Assert.Equal(Heli, Play.At("kruk"));
		}
	}

	[Fact]
	public void Hook_DropsABoxThatSwingsAboveTheHelicopter()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox().Run("wait 50");
			// Putting heli onto the box and waiting 3 frames releases it. The joint goes, the
			// plain hook shows again, and the last output line is the electro sound.
			Play.Find("heli").transform.position = Play.At("box");
			play.Run("wait 3");
			Assert.Null(Play.Find("box").hingeJoint);
			Assert.True(Play.Shown("kruk"));
			Assert.False(Play.Shown("kruk3_b"));
			Assert.EndsWith("sound electro_sound\n", play.Output);
		}
	}

	[Fact]
	public void Place_BoxSnapsIntoTheLastSlotAndTheBackArrowShows()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox();
			Rigidbody anchor = Play.Find("anchor").rigidbody;
			// The slot position is read before ToSlot, because box_in is gone afterwards and the
			// box must end exactly there.
			Vector3 slot = Play.At("box_in");
			play.ToSlot();
			Assert.Equal(2, play.Count("sound get_sound"));
			Assert.Null(Play.Find("box_in"));
			Assert.Equal(anchor, Play.Find("box").GetComponent<FixedJoint>().connectedBody);
			Assert.Equal(slot, Play.At("box"));
			// In order, box is hidden, box_g shown, glow2 hidden and glow3 shown.
			Assert.Equal(new[] { false, true, false, true }, new[] { "box", "box_g", "glow2", "glow3" }.Select(Play.Shown));
			// This passes only while the placed box keeps the default Untagged tag; a failure
			// prints tagged.
			Assert.Equal("box", Play.Find("box").tag == "Untagged" ? "box" : "tagged");
			Assert.True(Play.Shown("arrow_back"));
		}
	}

	[Fact]
	public void Place_NotTheLastSlotLeavesTheBackArrowHidden()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox();
			// A second object tagged Box_in means box_in is no longer the last slot, so filling it
			// must not show the back arrow.
			new GameObject("far_slot").tag = "Box_in";
			play.ToSlot();
			Assert.Null(Play.Find("box_in"));
			Assert.False(Play.Shown("arrow_back"));
		}
	}

	[Fact]
	public void Place_SlotOfAnotherHeightDoesNotTakeTheBox()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox();
			// A mesh height of 2 must stop the slot from taking the box, which stays on its hinge.
			Play.Find("box_in").GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, new Vector3(1, 2, 1));
			play.ToSlot();
			Assert.NotNull(Play.Find("box_in"));
			Assert.NotNull(Play.Find("box").hingeJoint);
		}
	}

	[Fact]
	public void Stars_ANearStarSoundsFadesGrowsAndHides()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40;key UpArrow 25");
			Assert.True(play.Until(() => play.Output.Contains("sound star_sound"), 100));
			play.Run("wait 5");
			// The first Bonus star whose alpha has begun to drop is the one being taken. Fifty
			// frames later it must be fully transparent, scaled to (50, 50, 1), hidden and no
			// longer animating.
			GameObject star = GameObject.FindGameObjectsWithTag("Bonus").First(s => s.renderer.material.color.a < 1);
			play.Run("wait 50");
			Assert.Equal(0, star.renderer.material.color.a);
			Assert.Equal(new Vector3(50, 50, 1), star.transform.localScale);
			Assert.False(star.renderer.enabled);
			Assert.False(star.animation.isPlaying);
		}
	}

	static int Glows()
	{
		return new[] { "star_glow_1", "star_glow_2", "star_glow_3" }.Count(Play.Shown);
	}

	[Fact]
	public void Finish_ShowsTheCompleteScreenSavesTheScoreAndFadesTheRotor()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).ToBox().ToSlot();
			Assert.False(Play.Shown("complete"));
			play.ToFinish();
			Assert.Equal(1, play.Count("sound win_sound"));
			Assert.True(Play.Shown("complete"));
			Assert.False(Play.Shown("corner"));
			// The finish must light all three glows, record level 1 as played and save its score
			// as 1. Sixty frames on, the rotor is silent.
			Assert.Equal(3, Glows());
			Assert.Equal(1, PlayerPrefs.GetInt("played_levels"));
			Assert.Equal(1, PlayerPrefs.GetFloat("level_score_1"));
			play.Run("wait 60");
			Assert.Equal(0, Play.Find("rotor_sound").audio.volume);
		}
	}

	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 0)]
	public void Finish_StarGlowsFollowTheShareOfStarsTaken(bool noneTaken, int glows)
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1);
			foreach (GameObject star in GameObject.FindGameObjectsWithTag("Bonus"))
			{
				// A star's renderer state decides the result here. false hides every star and
				// gives 3 glows, while true keeps them visible and gives 0. Every star is also
				// moved up to y = 100.
				star.renderer.enabled = noneTaken;
				star.transform.position = new Vector3(0, 100, 0);
			}
			play.ToBox().ToSlot().ToFinish();
			Assert.Equal(glows, Glows());
		}
	}

	[Fact]
	public void Finish_PlayedLevelsNeverGoDown()
	{
		using (var play = new Play("played_levels int 5"))
		{
			play.Run(Play.Level1).ToBox().ToSlot().ToFinish();
			Assert.True(Play.Shown("complete"));
			// A saved count of 5 must stay 5 after finishing level 1.
			Assert.Equal(5, PlayerPrefs.GetInt("played_levels"));
		}
	}

	[Fact]
	public void Crash_SparksDamageThenExplosionAndRetryPanelOnce()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1).IntoObstacle();
			// Damage must pass 10 within 200 frames, with sparks, an electro sound and a
			// LineRenderer of 1 to 14 points. It must then reach 1000 within 100 more frames.
			Assert.True(play.Until(() => Play.Store.damage > 10, 200));
			Assert.True(Play.Shown("iskry"));
			Assert.Contains("sound electro_sound", play.Output);
			Assert.InRange(Play.Find("heli").GetComponent<LineRenderer>().positions.Length, 1, 14);
			Assert.True(play.Until(() => Play.Store.damage == 1000, 100));
			play.Run("wait 10");
			Assert.True(Play.Shown("explosion"));
			Assert.True(Play.Shown("heli_destroy_3"));
			Assert.False(Play.Find("heli_destroy_3").rigidbody.isKinematic);
			// After the explosion heli must be above y = 90. The retry panel appears only after
			// the 180-frame wait, when Helicopter is gone, next is at alpha 0.2 and crash_sound
			// has played once.
			Assert.True(Heli.y > 90);
			Assert.False(Play.Shown("renew"));
			play.Run("wait 180");
			Assert.Null(Play.Find("Helicopter"));
			Assert.True(Play.Shown("renew") && Play.Shown("tomenu") && Play.Shown("corner"));
			Assert.Equal(0.2f, Play.Alpha("next"));
			Assert.Equal(0, Play.Find("moved").transform.localPosition.x);
			Assert.Equal(1, play.Count("sound crash_sound"));
		}
	}
}
