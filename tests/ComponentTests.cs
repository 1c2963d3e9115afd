/*
 * Drives the components example scene with mouse, touch and time steps, and checks how each
 * designer component responds. The on-screen key pad sets key flags and the move stick sets the
 * player's move. The bomb button's alpha rises while it is pressed, a leftward drag carries the
 * label and camera view to a left limit, a touch sets a GUIText, and an overlap pulls an object
 * once. It ends by checking sorting layers and gravity, and that no script threw.
 */
using UnityEngine;
using Xunit;

/// <summary>The components a scene designer attaches, through the host's components scene.</summary>
public class ComponentTests
{
	[Fact]
	public void DesignerComponentsWorkInTheirExampleScene()
	{
		Game.Start("components");
		PlayerScript player = Game.Find("player").GetComponent<PlayerScript>();
		MoveJoinStick keys = MoveJoinStick.inst;
		Game.Do("mousedown 0 698 72");                            // hold UP
		// The flags are read in the order left, up, right, down, so only up is set while that spot
		// is held.
		Assert.Equal(new[] { false, true, false, false }, new[] { keys.key_left, keys.key_up, keys.key_right, keys.key_down });
		Game.Do("mouseup 0 698 72");
		Assert.False(keys.key_up);
		Game.Do("mousedown 0 280 144");
		Game.Do("move 420 150");
		Assert.Equal("right", player.move);
		Game.Do("move 290 300");
		Assert.Equal("up", player.move);
		Game.Do("mouseup 0 290 300");
		Assert.Equal("idle", player.move);

		SpriteRenderer bomb = Game.Find("bomb button").GetComponent<SpriteRenderer>();
		// The idle alpha, before any press.
		Assert.Equal(0.3f, bomb.color.a, 2);
		Game.Do("mousedown 0 1000 144");
		Assert.Equal(1f, bomb.color.a, 2);
		Game.Do("mouseup 0 1000 144", 0.3f);
		Assert.Equal(0.3f, bomb.color.a, 2);

		Game.Do("mousedown 0 640 360");
		Game.Do("move 300 360");
		Game.Do("move 100 360");
		Game.Do("mouseup 0 100 360");
		Assert.True(Game.Find("label").transform.position.x < -5);
		Assert.Equal(-9, Camera.main.ViewportToWorldPoint(new Vector2(0, 1)).x, 2);   // the left limit
		Game.For(0.02f);
		Assert.Equal(-9, Camera.main.ViewportToWorldPoint(new Vector2(0, 1)).x, 2);   // and it stays there, step after step

		Assert.Equal("touch the area", Game.Find("JoyJoy").GetComponent<GUIText>().text);
		Game.Do("touch began 0 640 180");
		Assert.Equal("elverio", Game.Find("JoyJoy").GetComponent<GUIText>().text);

		Assert.Equal("nhen", Game.Find("16_spider").GetComponent<Animator>().state);
		Game.For(3);
		Assert.Equal(3.7f, Game.Find("16_spider").transform.position.y, 2);   // one pull of 2.2 from 1.5, however long they overlap
		Assert.Equal(3.1f, Game.Find("elsa").transform.position.y, 2);
		Assert.Equal(0, Game.Find("elsa").GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal("UI", Game.Find("layered text").GetComponent<MeshRenderer>().sortingLayerName);
		Assert.Equal(5, Game.Find("layered text").GetComponent<MeshRenderer>().sortingOrder);
		Game.NoErrors();
	}
}
