/*
 * Scene-persistent singleton holding the chosen level name, layout, level object and a shared
 * ScoreManager. The first instance keeps itself, fills in defaults and survives scene loads; later
 * copies destroy themselves. showScoreScreen hands control to the PlayMaker FSM on "playManager",
 * and setNextLevel advances the level name.
 */
using UnityEngine;

[System.Serializable]
public class GameStateManager : MonoBehaviour {
	
	[System.NonSerialized]
	public string levelName;
	[System.NonSerialized]
	public string mahjongLayout;
	
	[System.NonSerialized]
	public MahjongLevel actualLevel;
	[System.NonSerialized]
	public ScoreManager scoreManager = new ScoreManager();
	
	[System.NonSerialized]
	private static GameStateManager myGameStateManager;
	
	
	public virtual void Awake(){
		if(myGameStateManager==null){
			myGameStateManager = this;
			makeUpIfEmpty();
			DontDestroyOnLoad(gameObject);
		}
		else{
			Destroy(gameObject);
			Destroy(this);
		}
	}
	
	public virtual void makeUpIfEmpty(){
		// Defaults apply only when levelName is null; mahjongLayout is overwritten along with it.
		if(levelName==null){
			levelName = "seasons";
			mahjongLayout = "3x3basic01";
		}
	}
	
	public static GameStateManager getManager(){
		return myGameStateManager;
	}
	
	public virtual void Start(){
		
	}

	public virtual void Update(){
	}
	
	public virtual void showScoreScreen(){
		//play manager plays scoreScreenStart from this event
		PlayMakerFSM fsm = GameObject.Find("playManager").GetComponent<PlayMakerFSM>();
		if(fsm!=null)
		fsm.Fsm.Event("toScoreScreen");
	}
	
	public virtual void setNextLevel(){
		// Needs actualLevel set. An empty nextLevel leaves levelName unchanged, so the same level
		// is chosen again.
		if(actualLevel.nextLevel!=string.Empty)
			levelName = actualLevel.nextLevel;
	}
}
