/*
 * Component whose Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class PanelMain : MonoBehaviour {

	public PanelMain(){}

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
}
