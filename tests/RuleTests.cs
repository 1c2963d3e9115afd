/*
 * Checks rules that need no built scene: parsing a map file, how far a bomb's blast reaches,
 * sorting and trimming a high-score list, and formatting play times. All but the last two facts
 * start the components scene first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on that need no scene.</summary>
public class RuleTests
{
	[Fact]
	public void MapFileGivesNamesWithNullSlotsPlayersBonusesAndRows()
	{
		string data = Game.Data("7", "Players: Ann;2;3-null-Bob;1;1-\nBonus: 1;2;5 2;1;6\n0 0 0 0\n0 1 2 0\n0 1 1 0\n0 0 0 0");
		Game.Start("components", data);
		GameMap.Level level = GameMap.loadMapResource(7);
		// namePlayers keeps the null slot, but players skips it.
		Assert.Equal(new[] { "Ann", "null", "Bob" }, level.namePlayers);
		Assert.Equal(new[] { "Ann", "Bob" }, level.players.Select(p => p.name));
		Assert.Equal(2, level.players[0].currentRow);
		Assert.Equal(3, level.players[0].currentCol);
		Assert.Equal(new[] { 1, 2, 5 }, level.bonus[0]);
		Assert.Equal(new[] { 0, 1, 2, 0 }, level.map[1]);
		Assert.Equal(4, level.map.Length);
		Assert.Equal("7", level.nameMap);
	}

	[Fact]
	public void BlastRangeStopsBeforeWallsAndOnCratesAndBombs()
	{
		Game.Start("components");
		GameSetup.map = new[] {
			new[] { 0, 0, 0, 0, 0, 0, 0 },
			new[] { 0, 1, 1, 1, 0, 1, 0 },
			new[] { 0, 1, 0, 2, 0, 1, 0 },
			new[] { 0, 1, 1, 1, 1, 1, 0 },
			new[] { 0, 0, 0, 0, 0, 0, 0 } };
		GameSetup.listBomb = new List<BombScript>();
		// A bomb at (1,3). Up goes to higher rows, so it meets the crate at (2,3) and stops on it.
		BombScript bomb = Game.Bomb(1, 3, 3);
		GameSetup.listBomb.Add(Game.Bomb(3, 3, 1));
		Assert.Equal(0, bomb.getRange("right"));   // wall next to it
		Assert.Equal(2, bomb.getRange("left"));    // wall after two cells
		Assert.Equal(1, bomb.getRange("up"));      // crate: the last cell
		Game.Bomb(2, 1, 1);
		BombScript low = Game.Bomb(2, 5, 3);
		Assert.Equal(1, low.getRange("up"));       // a bomb on the way is the last cell
		Assert.Equal(1, low.getRange("down"));
	}

	[Fact]
	public void ScoresDropZerosSortAndKeepFive()
	{
		HighScore board = new GameObject("board").AddComponent<HighScore>();
		var list = new[] { 40, 0, 25, 70, 10, 55 }.Select((t, i) => new HighScoreItem("x" + i, t)).ToList();
		// The zero is dropped and 30 joins. The list is sorted ascending and cut to five, 10, 25,
		// 30, 40, 55, so 70 falls off, and the places are renamed 1st to 5th.
		List<HighScoreItem> result = board.AddScoreInLeve(list, 30);
		Assert.Equal(new[] { 10, 25, 30, 40, 55 }, result.Select(i => i.time));
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "5th" }, result.Select(i => i.stt));
		// After zeros are dropped, fewer than five entries are padded with 0 times.
		Assert.Equal(new[] { 12, 0, 0, 0, 0 }, board.AddScoreInLeve(new List<HighScoreItem> { new HighScoreItem("1st", 0) }, 12).Select(i => i.time));
	}

	[Fact]
	public void TimesShowAsMinutesAndSecondsThenHours()
	{
		var score = new GameObject("s").AddComponent<ScoreItem>();
		var lose = new GameObject("l").AddComponent<TxtLose>();
		// 125 s is 2 min 5 s. From an hour up the hours come first: 3725 s is 1 h 2 min 5 s. 59.8
		// shows as 00:59, so fractions are cut, not rounded.
		Assert.Equal("02:05", score.FormatTime(125));
		Assert.Equal("01:02:05", score.FormatTime(3725));
		Assert.Equal("00:59", lose.FormatTime(59.8f));
		Assert.Equal("01:00:00", lose.FormatTime(3600));
	}
}
