/*
 * Spawns copies of particlePrefab on request through a shared instance. Instance() returns it,
 * adding the component to the main camera's object when none exists. The first instance on a scene
 * is kept and later ones remove themselves.
 */
using System;
using UnityEngine;


[System.Serializable]
public class MahjongParticleCreator : MonoBehaviour {
	
	[NonSerialized]
	private static MahjongParticleCreator instance;
	
	public GameObject particlePrefab;
	
	public MahjongParticleCreator(){
		
	}

	public virtual void Awake(){
		if (instance == null)
            instance = this;
        else if (instance != this)
			// Destroy local particle creator if there's one instance already on scene
            Destroy (this);
	}
	
	public static MahjongParticleCreator Instance(){
		MahjongParticleCreator result;
		if(instance!=null)
			result = instance;
		else {
            instance = (MahjongParticleCreator) Camera.main.gameObject.AddComponent(typeof(MahjongParticleCreator));
			while(instance==null){
			}
			result = instance;
		}
		return result;
	}
	
	
	public virtual void CreateEffect (Vector3 loc){
		// The copy keeps the prefab's rotation and is shifted 15 units along negative world z. For
		// example, (2,3,0) becomes (2,3,−15).
		GameObject.Instantiate(particlePrefab, loc -15 * Vector3.forward, particlePrefab.transform.rotation);
	}
}
