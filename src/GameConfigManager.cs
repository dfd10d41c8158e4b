/*
 * Keeps one scene-persistent holder of the game configuration, loaded through
 * MahjongGameConfigLoader under the name in fileName. The first instance to wake becomes the
 * static instance, loads once and survives scene loads; later copies destroy themselves. getLevel
 * searches config.levels by name.
 */
using System;
using UnityEngine;



[System.Serializable]
public class GameConfigManager : MonoBehaviour {
	
	[NonSerialized]
	public bool loaded = false;
	[NonSerialized]
	public MahjongGameConfig config;
	
	[NonSerialized]
	private static GameConfigManager myGameConfigManager;
    [NonSerialized]
    private static string fileName = "languageMahjong";
	public GameConfigManager(){}

	public virtual void Awake(){
		if(myGameConfigManager==null){
			myGameConfigManager = this;
			if(!loaded)
				loadConfig();
			DontDestroyOnLoad(gameObject);
		}
		else{
			Destroy(gameObject);
			Destroy(this);
		}
	}
	
	public static GameConfigManager getManager(){
		return myGameConfigManager;
	}
	
	public virtual MahjongLevel getLevel(string levelName){
		// Needs config loaded. With duplicate names the first match wins, and an unknown name
		// returns null.
		foreach(MahjongLevel level in config.levels){
			if(level.name == levelName){
				return level;
			}
		}
		return null;
	}
	
	public virtual void Start(){
	}

	public virtual void loadConfig(){
		if(!loaded){
			// A null result leaves loaded false, so a later loadConfig call retries.
			config = MahjongGameConfigLoader.load(fileName);
			if(config!=null)
				loaded = true;
		}
	}
	
	public virtual void Update(){
	}
}
