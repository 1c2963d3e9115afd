/*
 * Keeps a best-time table per level in PlayerPrefs under "GameData" and draws it as rows under
 * BG_HighScore. showHighScore reloads listHighScore from the stored string, adds a zeroed
 * five-slot entry for an unseen level and spawns one prefab row per slot; showNext and showPreview
 * move indexMap through the list. addWithName merges a new time into a level's slots and writes
 * the whole list back. Start sets the static _this that the paging buttons call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HighScore : MonoBehaviour {

	public static HighScore _this;
	public static List<HighScoreObj> listHighScore;
	public string[] stt = new string[]{"1st","2nd","3rd","4th","5th"};
	private string time=string.Empty;
	public int indexMap;
	public GameObject objHighScore;

	void Start () {
		_this = this;
		showHighScore ();
	}
	/// <summary>
	/// Moves only while indexMap stays inside listHighScore; at the last entry the click does
	/// nothing.
	/// </summary>
	public void showNext(){
		if (indexMap+1 <= listHighScore.Count - 1)
		{
			indexMap ++;
			showHighScore (listHighScore[indexMap].name);
		}
	}
	public void showPreview(){
		if(indexMap-1 >= 0){
			indexMap --;
			showHighScore (listHighScore[indexMap].name);
		}
	}
	// Hien thi bang diem chiu bay
	public void showHighScore(string name="")
	{
		if(GameMap.Levels.Count == 0){
			GameMap.loadAllMap();
		}
		// An empty name selects the level at indexMap in GameMap.Levels.
		if (name.Equals (string.Empty)) {
			name = GameMap.Levels [indexMap].nameMap;
		}
		// Reloads from PlayerPrefs on every call, replacing the static list, then clears old rows
		// before drawing.
		loadListHighScore ();
		int i = 0;
		GameObject obj_BG = GameObject.Find("BG_HighScore");
		foreach(Transform child in obj_BG.transform){
			Destroy(child.gameObject);
		}
		HighScoreObj itemMap = listHighScore.Find (obj => obj.name.Equals (name));
		if (itemMap == null) {
			listHighScore.Add(convertStrToObj(AddNewWithNameMap (name)));
			itemMap = listHighScore.Find (obj => obj.name.Equals (name));

		}
		float height = 157f;
		float width = 20;
		foreach(HighScoreItem item in itemMap.score){
			GameObject obj = Instantiate (objHighScore) as GameObject;
			obj.transform.parent = obj_BG.transform;
			// Rows stack downward 90 units apart from y 157, so the third row (i 2) sits at y -23.
			obj.transform.localPosition = new Vector2( width, - i*90 + height);
			obj.transform.localScale = new Vector2 (1, 1);
			i++;
			ScoreItem scoreItem = obj.GetComponent<ScoreItem>();
			scoreItem.stt = item.stt;
			scoreItem.time = item.time;
		}
	}

	// them vao danh sach nguoi choi
	public void addWithName(string name,int time_){
		// kiem tra xem list map trong bang xep hang da co hay chua
		HighScoreObj itemMap = listHighScore.Find (obj => obj.name.Equals (name));
		// Creates a zeroed entry when the level is not listed yet, then swaps in the merged top
		// five and saves every level.
		if (itemMap == null) {
			listHighScore.Add(convertStrToObj(AddNewWithNameMap (name)));
			itemMap = listHighScore.Find (obj => obj.name.Equals (name));
		}
		int index = listHighScore.FindIndex (obj => obj.name == name);
		listHighScore [index].score = AddScoreInLeve(listHighScore [index].score, time_);
		SaveDataGame ();
	}
	// Load danh sach ve quyen diem
	public void loadListHighScore(string name_="")
	{
		// Stored form is name|1st-t;2nd-t;3rd-t;4th-t;5th-t with levels joined by /. The default
		// "null" marks a first run, when a zeroed entry is built for each level in GameMap.Levels.
		string old = PlayerPrefs.GetString ("GameData", "null");
		// lan dau choi chua luu gi ca
		if (old.Equals ("null")) {
			listHighScore = new List<HighScoreObj> ();
			for (int i = 0; i < GameMap.Levels.Count; i++) {
				listHighScore.Add(convertStrToObj(AddNewWithNameMap (GameMap.Levels[i].nameMap)));
				SaveDataGame ();
			}
		} 
		// da them du lieu
		else {
			// convert to List<HighScoreObj>
			listHighScore = new List<HighScoreObj> ();
			string[] dataOld = old.Split (new string[]{"/"}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string item in dataOld) {
				string[] Level = item.Split (new string[]{"|"}, StringSplitOptions.RemoveEmptyEntries);
				string[] HighItem = Level [1].Split (new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
				List<HighScoreItem> listItem = new List<HighScoreItem> ();
				foreach (string low in HighItem) {
					string[] tt = low.Split (new string[]{"-"}, StringSplitOptions.RemoveEmptyEntries);
					listItem.Add (new HighScoreItem (tt [0], int.Parse (tt [1])));
				}
				listHighScore.Add (new HighScoreObj (Level [0], listItem));
			}
		}
	}

	// save Data game
	public void SaveDataGame()
	{
		string data = string.Empty;
		int index = 0;
		foreach(HighScoreObj itemLevel in listHighScore){
			int index1 = 0;
			// Writes the format loadListHighScore parses; separators go only between items, so
			// there is no trailing ; or /.
			data += itemLevel.name + "|";
			foreach(HighScoreItem item in itemLevel.score){
				data += item.stt + "-" + item.time;
				if(index1 != itemLevel.score.Count - 1){
					data += ";";
				}
				index1 ++;
			}
			if(index != listHighScore.Count - 1){
				data += "/";
			}
			index ++;
		}
		PlayerPrefs.SetString ("GameData", data);
	}
	// Tao mot muc High Score Moi
	public string AddNewWithNameMap(string name){
		// A time of 0 marks an empty slot, which AddScoreInLeve drops before ranking.
		string str = string.Empty;
		str += name + "|";
		str += "1st-0;";
		str += "2nd-0;";
		str += "3rd-0;";
		str += "4th-0;";
		str += "5th-0";
		return str;
	}
	public HighScoreObj convertStrToObj(string str){
		string[] Level = str.Split (new string[]{"|"}, StringSplitOptions.RemoveEmptyEntries);
		string[] HighItem = Level [1].Split (new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
		List<HighScoreItem> listItem = new List<HighScoreItem> ();
		foreach (string low in HighItem) {
			string[] lowItem = low.Split (new string[]{"-"}, StringSplitOptions.RemoveEmptyEntries);
			listItem.Add (new HighScoreItem (lowItem [0], int.Parse (lowItem [1])));
		}
		return new HighScoreObj(Level[0],listItem);
	}
	// Add score with Level
	public List<HighScoreItem> AddScoreInLeve(List<HighScoreItem> listItem, int time){
		// Ranks a new time among a level's slots, lowest first. Example: 1st-30, 2nd-50 and three
		// empty slots plus 40 give 30, 40, 50; two zero slots are appended and labels rewritten
		// 1st to 5th. The Add also changes the passed list.
		listItem.Add (new HighScoreItem ("6", time));
		List<HighScoreItem> new_ = new List<HighScoreItem> ();
		foreach (HighScoreItem item in listItem) {
			if (item.time != 0) {
				new_.Add (item);
			}
		}
		// sort
		for(int i = 0; i < new_.Count - 1; i++){
			for(int j = i+1; j <= new_.Count - 1; j++){
				// Only time values are swapped, not items; the labels are reassigned from stt
				// afterwards, so each label matches its position.
				if(new_[i].time > new_[j].time){
					int c = new_[j].time;
					new_[j].time = new_[i].time;
					new_[i].time = c;
				}
			}
		}
		// Sure only save 5 contain character
		if (new_.Count < 5) {
			for(int i = new_.Count; i < 5; i++){
				new_.Add(new HighScoreItem(stt[i], 0));
			}
		} else {
			while(new_.Count > 5){
				new_.RemoveAt(new_.Count - 1);
			}
		}
		// update
		for(int i = 0; i < 5; i++){
			new_[i].stt = stt[i];
		}
		return new_;
	}

	void OnGUI(){
	}
	// Update is called once per frame
	void Update () {
		
	}
}
