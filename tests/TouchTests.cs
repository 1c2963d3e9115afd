/*
 * Drives the Android play scene with touch events. A touch in the play area creates one Joystick
 * Left object, whose direction moves the human and turns its direction arrow, and a tap on the
 * bomb button lays a bomb. Sticks finds the stick objects, so each step can check how many exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 17 and 18: the touch controls of the play scene on the Android platform, then their rules.</summary>
public class TouchTests
{
	static GameObject[] Sticks() { return EngineLoop.Objects.Where(g => g.name == "Joystick Left").ToArray(); }

	[Fact]
	public void TouchStickMovesTheHumanAndTurnsTheArrow()
	{
		Game.Start("play", enemies: 1, platform: RuntimePlatform.Android);
		// The finger down at (300,200) becomes the stick's centre.
		Game.Do("touch began 0 300 200");
		Assert.Single(Sticks());
		// 80 pixels to the right gives right and an arrow angle of 0; 80 pixels up gives up and
		// 90.
		Game.Do("touch moved 0 380 200", 0.3f);
		PlayerScript human = Game.Human;
		Assert.Equal("right", human.move);
		Assert.True(human.transform.localPosition.x > 100);
		Assert.Equal(0, human.objDegressDirection.transform.eulerAngles.z, 1);
		Game.Do("touch moved 0 300 280");
		Assert.Equal("up", human.move);
		Assert.Equal(90, human.objDegressDirection.transform.eulerAngles.z, 1);
		Game.Do("touch began 1 600 300");
		Assert.Single(Sticks());                                  // a second finger makes no second stick
		// Lifting both fingers removes the stick and sets the human to idle.
		Game.Do("touch ended 0 300 280", 0.02f);
		Game.Do("touch ended 1 600 300");
		Assert.Empty(Sticks());
		Assert.Equal("idle", human.move);
		Game.Do("touch began 2 100 100");
		Assert.Single(Sticks());                                  // a new touch sequence makes a new one
		Game.NoErrors();
	}

	[Fact]
	public void TapOnTheBombButtonLaysABomb()
	{
		// Off Android there is no right stick, and the direction arrow stays hidden.
		Game.Start("play", enemies: 1);
		Assert.Null(Game.Find("Joystick Right"));
		Assert.False(Game.Human.objDegressDirection.activeSelf);
		Game.Start("play", enemies: 1, platform: RuntimePlatform.Android);
		Game.Do("touch began 3 1170 100", 0.06f);
		Game.Do("touch ended 3 1170 100");
		Assert.Contains(GameSetup.listBomb, b => b.parent == Game.Human);
		Assert.Empty(Sticks());                                   // the button's strip is outside the touch area
		Game.NoErrors();
	}

	[Fact]
	public void StickDirectionFollowsTheQuadrantAndStaysInTheUnitCircle()
	{
		Game.Start("play", enemies: 1, platform: RuntimePlatform.Android);
		Game.Do("touch began 0 300 200");
		CustomJoystick stick = Sticks().Single().GetComponent<CustomJoystick>();
		// The larger offset component picks the direction, so (-10,-180) from the centre is down.
		// These far moves are cut to length 1.
		foreach (var (x, y, direction) in new[] { (500, 210, "right"), (290, 20, "down"), (100, 220, "left"), (310, 400, "up") })
		{
			Game.Do("touch moved 0 " + x + " " + y, 0.04f);
			Assert.Equal(direction, stick.direction);
			Assert.Equal(1, stick.position.magnitude, 3);
		}
		// Offset (40,30) has length 50, and 50/97 is under 1, so it is not cut: position is
		// (40/97, 30/97), and the knob is centred on the finger.
		Game.Do("touch moved 0 340 230", 0.04f);
		Assert.Equal(40 / 97f, stick.position.x, 3);
		Assert.Equal(30 / 97f, stick.position.y, 3);
		Rect knob = stick.transform.Find("knob").GetComponent<GUITexture>().pixelInset;
		Assert.Equal(new Vector2(300 + 40, 200 + 30), knob.center);
		Game.NoErrors();
	}
}
