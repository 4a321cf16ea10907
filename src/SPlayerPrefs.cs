using UnityEngine;

/// <summary>
/// Saved ints of the game (gems, scores, boxes, timers). They last between launches through
/// PlayerPrefs, kept as they are; a key never set reads 0.
/// </summary>
public static class SPlayerPrefs {
	public static int GetInt(string key){
		return PlayerPrefs.GetInt (key);
	}
	public static void SetInt(string key, int value){
		PlayerPrefs.SetInt (key, value);
	}
	public static bool HasKey(string key){
		return PlayerPrefs.HasKey (key);
	}
	public static void DeleteAll(){
		PlayerPrefs.DeleteAll ();
	}
}
