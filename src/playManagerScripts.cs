/*
 * Runs the score screen. startScoreCounting finds the GameStateManager object, resets the counter
 * and stars, saves a new high score for the level and starts the looping count sound. Update then
 * raises the on-screen score by one per frame up to the final score. Each star appears with its
 * sound when the counter hits its exact threshold (50, twoStarsScore, threeStarsScore). The loop
 * stops at the end and the "yourScore" TextMesh is updated. FadeOutSound steps the volume down
 * before stopping.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class playManagerScripts : MonoBehaviour {
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	private double targetScore;
	private double onScreenScore;
	
	private bool weAreCounting;
	
	private GameStateManager gameStateManager;
	
	public AudioClip scoreSound;
	public AudioClip star1Sound;
	public AudioClip star2Sound;
	public AudioClip star3Sound;
	public bool onePlaying;
	
	public playManagerScripts(){}
	
	public virtual void Start () {
	}


	public virtual void Update () {
		if(weAreCounting){
			// Exact equality works because the counter steps by 1 from 0. A threshold above the
			// final score never shows its star. A threshold of 0, as setStarScores gives for null,
			// matches on the first counting frame.
			if(onScreenScore==50){
				star1.active=true;
				GetComponent<AudioSource>().PlayOneShot(star1Sound);
			}
			if(onScreenScore==gameStateManager.scoreManager.twoStarsScore){
				star2.active=true;
 				GetComponent<AudioSource>().PlayOneShot(star2Sound);
			}
			if(onScreenScore==gameStateManager.scoreManager.threeStarsScore){
				star3.active=true;
				GetComponent<AudioSource>().PlayOneShot(star3Sound);
			}
			
			// One point per frame, so a 1000 score takes 1000 frames to count.
			if(onScreenScore<targetScore)
				onScreenScore+=1;	
				else{
					weAreCounting=false;
					// score count stops
					GetComponent<AudioSource>().loop=false;
				}

			scoreUpdate();
		}
	}
	

	
	public virtual IEnumerator  FadeOutSound (){
		// Volume steps from 0.9 to 0.1 in nine waits of at least one frame each, then the source
		// stops.
		int i=9;
		while(i>0)
		{
			GetComponent<AudioSource>().volume = i*0.1f;
			yield return new WaitForSeconds(0.005f);
			i--;
		}
	
		
		GetComponent<AudioSource>().Stop();
	}

	public virtual void  setNextLevel (){
		GameStateManager.getManager().setNextLevel();
	}

	public virtual void  scoreUpdate (){
		GameObject scoreTextObj = GameObject.Find("yourScore");
		if(scoreTextObj!=null){
			TextMesh text = scoreTextObj.GetComponent("TextMesh") as TextMesh;
			text.text = onScreenScore.ToString();
		}
	}

	public virtual void  startScoreCounting (){
		GameObject gameStateManagerObj = GameObject.Find("gameStateManager");
		if(gameStateManagerObj!=null)
			gameStateManager = (GameStateManager)gameStateManagerObj.GetComponent(typeof(GameStateManager));

		if(gameStateManager==null)
			Debug.LogError("E4823 GameStateManager error");
		else {

			onScreenScore=0;
			// Copied once, so score changes after this call are not shown.
			targetScore = gameStateManager.scoreManager.getScore();
			weAreCounting=true;
			
			star1.active=false;
			star2.active=false;
			star3.active=false;
			
			// The level name is the high score key. The old value must load before the comparison,
			// and actualLevel must be set.
			gameStateManager.scoreManager.loadAndSetOldHighScore(gameStateManager.actualLevel.name);
			if(gameStateManager.scoreManager.newHighScore())
				gameStateManager.scoreManager.saveHighScore(gameStateManager.actualLevel.name);

			// Stays looping until Update reaches the target score.
			GetComponent<AudioSource>().loop=true;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void  scoreScreenStart (){
		startScoreCounting();
	}
}
