/*
 * Plain data holders: each HighScoreObj pairs a level name with its HighScoreItem slots, each a
 * rank label and a time.
 */
using UnityEngine;
using System.Collections.Generic;
	public class HighScoreItem {

		public HighScoreItem(string stt_,int time_){

			stt = stt_;
			time = time_;
		}
		

		public string stt { get; set; }
		

		public int time { get; set; }
	}
	
	public class HighScoreObj {
		public HighScoreObj(string name_,List<HighScoreItem> score_){
			
			name = name_;
			score = score_;
		}
		public string name { get; set; }
		

		public List<HighScoreItem> score { get; set; }
	}
