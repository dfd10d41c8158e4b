/*
 * Plain class, not a component, tracking the level score, the stored high score and two star
 * thresholds. Correct matches award points by time since the previous one and refresh the
 * "scoreText" GUIText. High scores live in PlayerPrefs under a caller-given key.
 * loadAndSetOldHighScore must run before newHighScore compares.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScoreManager {
	
	private int score;
	private int oldHighScore;
	private float lastAssignmentTime;
	
	public int twoStarsScore;
	public int threeStarsScore;
	
	public ScoreManager(){}
	
	public virtual void  addScoreUsingTime ( System.Object timePassedSinceLastMatch  ){
	}
	
	public virtual void  addScore ( int score  ){
		this.score += score;
		updateScoreText();
	}
	
	public virtual void  updateScoreText (){
		GameObject textObject = GameObject.Find("scoreText");
		if(textObject){
			// Looked up by object name each time; nothing is shown if the object is missing.
			GUIText scoreText = (GUIText)textObject.GetComponent("GUIText");
			scoreText.text = score.ToString();
		}
	}
	
	public virtual void  updateHighScoreText (){
		GameObject textObject = GameObject.Find("highScoreText");
		if(textObject){
			GUIText scoreText = (GUIText)textObject.GetComponent("GUIText");
			scoreText.text = oldHighScore.ToString();
		}
	}
	
	public virtual void  tileAssignedCorrectly (){
		// Matches 0.5 s apart give 100, 2.5 s gives 20, and 3 s or more gives 10. Until resetScore
		// runs, lastAssignmentTime is 0, so time counts from game start.
		float passedTime = Time.time-lastAssignmentTime;
		if(passedTime<1)
			addScore(100);
		else if(passedTime<2)
			addScore(50);
		else if(passedTime<3)
			addScore(20);
		else	
			addScore(10);
				
		lastAssignmentTime=Time.time;
	}
	
	public virtual void  resetScore (){
		score=0;
		lastAssignmentTime = Time.time;
		updateScoreText();
	}
	
	public virtual int  getScore (){
		return score;
	}
	
	public virtual void  saveHighScore ( string key  ){
		// Overwrites unconditionally; the caller checks newHighScore first.
		PlayerPrefs.SetInt(key, score);
	}
	
	public virtual int  loadHighScore ( string key  ){
		// GetInt returns 0 for a missing key, so any positive score beats an unsaved level.
		return PlayerPrefs.GetInt(key);
	}
	
	public virtual void  loadAndSetOldHighScore ( string key  ){
		oldHighScore = loadHighScore(key);
	}
	
	public virtual bool  newHighScore (){
		return score > oldHighScore;
	}
	
	public virtual ScoreManager  setStarScores ( System.Object twoStarScore , System.Object threeStarScore  ){
		// Null becomes 0; Convert.ToInt32 accepts numbers or numeric strings. Returning this
		// allows chained calls.
		this.twoStarsScore = twoStarScore==null ? 0 : Convert.ToInt32(twoStarScore);
		this.threeStarsScore = threeStarScore==null ? 0 : Convert.ToInt32(threeStarScore);
		
		return this;
	}
}
