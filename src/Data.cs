using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The saved key/value store, kept as text in one file under Application.persistentDataPath.
/// Load replaces the table with the file, so what is added must be saved before the next Load.
/// </summary>
public static class Data {
	
	private static Dictionary<string, string> saveData = new Dictionary<string, string>();
	private static bool loaded = false;
	
	private static string SavePath(){
		return Path.Combine(Application.persistentDataPath, "savedata");
	}
	
	public static void Load(){
		saveData = new Dictionary<string, string>();
		if(File.Exists(SavePath())){
			foreach(string line in File.ReadAllLines(SavePath())){
				int split = line.IndexOf('\t');
				saveData[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		loaded = true;
	}
	
	public static void Save(){
		List<string> lines = new List<string>();
		foreach(KeyValuePair<string, string> pair in saveData){
			lines.Add(pair.Key + "\t" + pair.Value);
		}
		File.WriteAllLines(SavePath(), lines);
	}
	
	public static bool IsDataLoaded(){
		return loaded;
	}
	
	public static bool IsDataForKey(string key){
		return saveData.ContainsKey(key);
	}
	
	public static object GetSaveDataForKey(string key){
		return saveData[key];
	}
	
	// Adds or replaces; every value is kept as its text.
	public static void AddSaveData(string key, object value){
		saveData[key] = value.ToString();
	}
}
