/*
 * Shared audio player with one main AudioSource for single clips and an array of tagged sources
 * whose simultaneous playback is capped. Audio() returns the static instance, adding the component
 * to the main camera's object when none exists. Tagged use follows an order: SetAudioSources(n),
 * then SetAudio for each tag, then Play(tag).
 */
using System;
using UnityEngine;


[System.Serializable]
public class MahjongAudio : MonoBehaviour {
	
	[System.NonSerialized]
	private static MahjongAudio instance;
	public int maxCount;
	
	private AudioSource[] audioSources;
	private AudioSource mainAudioSource;
	
	public AudioClip softWood;
	
	public MahjongAudio(){
		// Default cap of three simultaneous tagged sounds; the inspector value can replace it.
		maxCount = 3;
	}

	public virtual void Awake(){
		if (instance == null)
            instance = this;
        else if (instance != this)
			// Destroy local audio if there's one instance already on scene
            Destroy (this);
	
		// playSound and playClip both use this main source.
		mainAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		mainAudioSource.playOnAwake = false;
	}
	
	public static MahjongAudio Audio(){
		MahjongAudio result;
		if(instance!=null)
			result = instance;
		else {
            instance = (MahjongAudio) Camera.main.gameObject.AddComponent(typeof(MahjongAudio));
			while(instance==null){
			}
			result = instance;
		}
		return result;
	}
		
	
	public virtual void SetAudioSources (int number){
		// Creates empty slots only; sources added earlier stay on the game object.
		audioSources = new AudioSource[number];
	}
	
	/// <summary>
	/// Tags are one-based: tag 1 fills index 0.
	/// </summary>
	public virtual void SetAudio (int tag ,  AudioClip audio  ){
		
		// Return if source not initialized or tag too big
		if(audioSources==null || tag > audioSources.Length)
			return;
		//Add AudioSource to gameobject
		audioSources[tag-1] = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		//Do not play on awake, we only play by tag
		audioSources[tag-1].playOnAwake = false;
		// Set clip
		audioSources[tag-1].clip = audio;
	}
	
	public virtual void  Play ( int tag  ){
		if(tag > audioSources.Length)
			return;

		// Counts playing sources across all slots, skipping empty ones. At maxCount the request is
		// dropped, not queued.
		int counter=0;
		foreach(AudioSource audio in audioSources)
			if(audio && audio.isPlaying)
				counter++;
		
		if(counter<maxCount)
			audioSources[tag-1].Play();
	}
	
	public virtual void playSound(System.Object soundName){
		// Only "softWood" changes the clip; any other name replays whatever clip the main source
		// already holds.
		if(System.Object.Equals(soundName, "softWood"))
			mainAudioSource.clip = softWood;
		
		mainAudioSource.Play();
	}
	
	public virtual void playClip(AudioClip clip){
		mainAudioSource.clip = clip;
		mainAudioSource.Play();
	}
}
