/*
 * Handles the pause panel: one button resumes play through GameController, the other clears the
 * cats and reopens the main menu, and both destroy the panel.
 */
using UnityEngine;

[System.Serializable]
public class PauseInGameController : MonoBehaviour {
	public GameController GC;
	// Use this for initialization
	public virtual void Start () {
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	public virtual void DissMiss () {
		Destroy(gameObject);
	}

	public virtual void ResumeGame() {
		GC.ResumeGame();

		DissMiss();
	}

	//メインメニュウのパネルを開く
	public virtual void MainMenu() {
		// OpenGameMenu does not remove cats, so they are destroyed here before the menu opens.
		var normalCatArray = GameObject.FindGameObjectsWithTag("normalCat");
		if (normalCatArray != null) {
			for(var i = 0; i < normalCatArray.Length; i++) {
				Destroy(normalCatArray[i]);
			}
		}
		GC.OpenGameMenu();
		System.GC.Collect();
		DissMiss();
	}

	public virtual void Main() {}
}
