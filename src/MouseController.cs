/*
 * Turns a mouse click on this object's collider into GameController.OnTouch for lane index.
 */
using UnityEngine;

[System.Serializable]
public class MouseController : MonoBehaviour {

	public GameController GC;
	/// <summary>
	/// Lane number sent to OnTouch, from 0 to 2.
	/// </summary>
	public int index;
	// Use this for initialization
	public virtual void Start () {
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	//tabで移動する
	public virtual void OnMouseDown() {
		GC.OnTouch(index);
	}

	public virtual void Main() {}
}
