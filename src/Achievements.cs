using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Achievement progress in percent, kept at its highest per id, saved under one key as
/// "id:percent" pairs and reported to Game Center.
/// </summary>
public static class Achievements {
	
	private static Dictionary<int, float> progress = new Dictionary<int, float>();
	
	// Reads the saved progress back and reports it again, as the loading scene starts.
	public static void InitAchievements(){
		progress = new Dictionary<int, float>();
		Data.Load();
		if(Data.IsDataForKey("achievements")){
			foreach(string entry in ((string)Data.GetSaveDataForKey("achievements")).Split(',')){
				string[] pair = entry.Split(':');
				int id = int.Parse(pair[0]);
				progress[id] = float.Parse(pair[1], CultureInfo.InvariantCulture);
				GameCenterBinding.reportAchievement(pair[0], progress[id]);
			}
		}
	}
	
	public static void UnlockAchievement(int id, float percent){
		if(percent > 100f){
			percent = 100f;
		}
		
		float current;
		if(progress.TryGetValue(id, out current) && current >= percent){
			return;
		}
		progress[id] = percent;
		
		List<string> entries = new List<string>();
		foreach(KeyValuePair<int, float> pair in progress){
			entries.Add(pair.Key + ":" + pair.Value.ToString(CultureInfo.InvariantCulture));
		}
		Data.AddSaveData("achievements", string.Join(",", entries.ToArray()));
		Data.Save();
		GameCenterBinding.reportAchievement(id.ToString(), percent);
	}
}
