using UnityEngine;

[System.Serializable]
public class startCountEffect : MonoBehaviour{
	
	public float lifeTime;

	// Use this for initialization
	public void Start () {
		// The punch's completion callback starts FadeOut, so the fade and destruction run only
		// after the punch ends.
		PunchScale.Do(gameObject, new Vector3 (0.2f, 0.2f, 0), 0.2f, 0, null, anim => FadeOut());
	}
	
	public void FadeOut () {
		// Fades gray alpha from 1 to 0 linearly over lifeTime, then destroys the object.
		FadeMaterial.Do (renderer.material, EZAnimation.ANIM_MODE.FromTo, new Color(0.5f, 0.5f, 0.5f, 1.0f),
		                 new Color(0.5f, 0.5f, 0.5f, 0.0f), EZAnimation.linear, lifeTime, 0f,
		                 null, anim => DissMiss());
	}

	public void DissMiss () {
		Object.Destroy (gameObject);
	}
}
