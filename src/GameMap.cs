/*
 * Parses text map assets under Resources/Maps into Level objects kept in the static Levels list.
 * loadAllMap lists every text asset, turns each asset's name into an integer and reloads that
 * asset through loadMapResource. loadMapResource reads the text line by line: a "Players:" line
 * gives named start cells, a "Bonus:" line gives integer groups, and every other line becomes one
 * row of the integer grid. Every asset name must parse as an integer, or int.Parse throws and
 * loading stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMap : MonoBehaviour
{

		public static List<Level> Levels = new List<Level> ();
	    public static void loadAllMap ()
	    {
		        TextAsset[] textAssetArray = getTextMap();
		        // A new list replaces the old one, so calling this again does not append to an
		        // earlier load, and Levels follows the order that LoadAll returns.
		        Levels = new List<Level>();

		        foreach (var item in textAssetArray)
		        {
			            Level file_ = GameMap.loadMapResource(int.Parse(item.name));
			            Levels.Add(file_);
		        }
	    }

		public static TextAsset[] getTextMap()
		{
		    return Resources.LoadAll<TextAsset>("Maps/");
		}


		public static Level loadMapResource(int lv)
	    {
			
			// The path is rebuilt from the integer, so an asset named "07" is looked up as
			// "Maps/7".
			TextAsset file = Resources.Load("Maps/" + lv) as TextAsset;
			string file_ = file.text;
			// Empty entries are dropped here, so blank lines never become empty grid rows.
			string[] data = file_.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

			List<string> namesPlayers = new List<string>();
			List<Player> players = new List<Player>();
			List<int[]> bonus = new List<int[]>();
			List<int[]> level = new List<int[]>();

			foreach (string line in data)
			{
				if (line.StartsWith("Players:"))
				{
					string tmp = line.Replace("Players:", string.Empty).Trim();
					// Entries are separated by "-" and each one is name;row;col. For example,
					// "A;2;3-null" adds name "A" with row 2 and column 3, then a bare "null" name.
					string[] players_ = tmp.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string player in players_)
					{
						if (!player.Equals ("null")) {
							string[] player_ = player.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
							namesPlayers.Add(player_[0]);
							//player_[0] = name_ player player_[1] = currentRow player_[2] = currentCol
							players.Add(new Player (int.Parse(player_[1]), int.Parse(player_[2]), player_[0]));
						} else {
							// A "null" slot adds only a name and no Player, so namePlayers can be
							// longer than players and their indexes may not match.
							namesPlayers.Add("null");
						}
					}
				}
				else if (line.StartsWith("Bonus:"))
				{
					string tmp = line.Replace("Bonus:", string.Empty).Trim();
					string[] bonus_ = tmp.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string b in bonus_)
					{
						// Each space-separated token is split on ";" into integers, so "4;5;1"
						// becomes {4,5,1}; the number of values in a token is not checked.
						int[] b_ = Array.ConvertAll(b.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries), s => int.Parse(s));
						bonus.Add(b_);
					}
				}
				else
				{
					// Any untagged line is a grid row, so "0 1 1 0" becomes {0,1,1,0}; rows are
					// not required to have equal lengths.
					string[] line_ = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
					int[] line__ = Array.ConvertAll(line_, s => int.Parse(s));
					level.Add(line__);
				}
			}
			Level l = new Level (namesPlayers.ToArray (),players.ToArray(), bonus, level.ToArray (), file.name);
			return l;
	    }

	    public class Player
	    {
			public Player(int currentRow_,int currentCol_,string name_)
			{
				this.currentRow = currentRow_;
				this.currentCol = currentCol_;
				this.name = name_;
			}

			public Player(int currentRow_,int currentCol_)
			{
				this.currentRow = currentRow_;
				this.currentCol = currentCol_;
				// This overload sets the name to an empty string, not null.
				this.name = string.Empty;
			}

			public int currentRow {get;set;}

			public int currentCol { get; set; }

			public string name { get;set; }
	    }

		public class Bonus
		{
			public Bonus(int currentRow_,int currentCol_, int id_ )
			{
				this.currentRow = currentRow_;
				this.currentCol = currentCol_;
				this.id = id_;
			}

			public int currentRow { get; set; }

			public int currentCol { get; set; }

			public int id { get; set; }
		}

		public class Level
		{
			public Level(string[] namePlayers_, Player[] player_, List<int[]> bonus_, int[][] map_, string nameMap_)
			{
				namePlayers = namePlayers_;
				players = player_;
				map = map_;
				bonus = bonus_;
				nameMap = nameMap_;
			}

			public string nameMap { get; set; }

			public string[] namePlayers { get; set; }
		    public Player[] players { get; set; }
			public List<int[]> bonus { get; set; }
			public int[][] map { get; set; }
		}
}
