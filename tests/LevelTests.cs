// Jobs 9-27: in a level (start_level.cs, helicopter.cs, menu_over.cs and the small scripts).
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	const float k = 0.3f;

	static Vector3 Heli { get { return Play.At("heli"); } }

	[Fact]
	public void LevelStart_PlacesItemsShowsKeysAndLetsTheHelicopterGo()
	{
		using (var play = new Play("control_type string keys"))
		{
			play.Run(Play.Level1);
			Assert.EndsWith("scene Game\nscene Level_1\n", play.Output);
			float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
			Assert.Equal(-right, Play.At("menu_s").x, 4);
			Assert.Equal(right, Play.At("renew_s").x, 4);
			Assert.Equal(right - 36, Play.At("corner").x, 4);
			Assert.Equal(1, Play.Alpha("button_left"));
			Assert.True(Play.Find("heli").rigidbody.isKinematic);
			play.Run("wait 25");
			Assert.Equal(Play.At("finish") + new Vector3(-0.5f * k, 4.5f * k, 0), Play.At("Helicopter"));
			Assert.False(Play.Find("heli").rigidbody.isKinematic);
			Assert.False(Play.Find("kruk").rigidbody.isKinematic);
			play.Run("wait 200");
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

	[Fact]
	public void Flight_ArrowKeysLiftAndSteer()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40");
			float y = Heli.y;
			play.Run("key UpArrow 25");
			Assert.True(Heli.y > y + 0.5f);
			float x = Heli.x;
			play.Run("key RightArrow 100");
			Assert.True(Heli.x > x + 1);
		}
	}

	[Fact]
	public void Flight_OnScreenButtonsSteerInKeysMode()
	{
		using (var play = new Play("control_type string keys"))
		{
			play.Run(Play.Level1 + ";wait 40;hold button_up 25");
			float x = Heli.x;
			play.Run("hold button_right 60");
			Assert.True(Heli.x > x + 1);
			Assert.Equal(13, Play.Find("button_right").transform.localScale.x);
		}
	}

	[Fact]
	public void Flight_TiltSteersAndATouchLiftsInAccelMode()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40");
			float y = Heli.y;
			play.Run("hold 640,300 25");
			Assert.True(Heli.y > y + 0.5f);
			float x = Heli.x;
			play.Run("tilt -0.3;wait 60");
			Assert.True(Heli.x < x - 1);
		}
	}

	[Fact]
	public void Flight_NoSteeringWithin9kOfTheFinish()
	{
		using (var play = new Play())
		{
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
		Assert.True(moved[1] > 3 * moved[0]);
	}

	[Fact]
	public void Flight_SpringHoldsItUnder22k()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40;key UpArrow 500");
			Assert.InRange(Heli.y, 22 * k, 22 * k + 3);
		}
	}

	[Fact]
	public void Flight_TurnsAfterMovingTwoUnitsShowingThe3DModel()
	{
		using (var play = new Play())
		{
			play.Run(Play.Level1 + ";wait 40;key UpArrow 25;key LeftArrow 60");
			Assert.Null(Play.Find("heli3D1"));
			play.Run("key LeftArrow 60");
			Assert.True(play.Until(() => Play.Find("heli3D1") != null, 60));
			Assert.Null(Play.Find("heli_side"));
			Assert.True(play.Until(() => Play.Find("heli_side") != null, 60));
			play.Run("wait 10");
			Assert.Equal(179.9f, Play.Find("rotatepoint").transform.localEulerAngles.y, 2);
		}
	}
}
