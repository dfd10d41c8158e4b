/*
 * On a touch tap, sends targetEvent to the PlayMaker FSM on targetGameObject; with no target,
 * nothing happens.
 */
using UnityEngine;

[System.Serializable]
public class buttonTouchTapPlayMaker01 : MonoBehaviour {
	
	public GameObject targetGameObject;
	public string targetEvent;
	
	public buttonTouchTapPlayMaker01(){}
	
	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
	
	public virtual void OnTouchTap () {
		if(targetGameObject!=null){
			PlayMakerFSM fsm = targetGameObject.GetComponent<PlayMakerFSM>();
			fsm.Fsm.Event(targetEvent);
		}
	}
}
