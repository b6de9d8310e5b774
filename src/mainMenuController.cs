/*
 * Lays out and runs a main menu: Start moves the four side buttons for device types 2 and 3, shows
 * or removes the torch controls from gameProperties flags, finds the GameController by tag and
 * pulses the start button. Button handlers then start the game, open a leaderboard panel, toggle
 * and save the torch setting, or open links. StartGame sets isBtnTouch before destroying the menu,
 * which stops LeaderBoard from spawning a panel.
 */
using UnityEngine;

#pragma warning disable 168
#pragma warning disable 219

[System.Serializable]
public class mainMenuController : MonoBehaviour {
	
	public GameController GC;
	
	public GameObject startBtn;
	public Transform leaderBoardBtnTrans;
	public Transform alvoLorBtnTrans;
	public Transform rateBtnTrans;
	public Transform emailBtnTrans;
	
	
	public GameObject flashLightBtn;
	public GameObject flashLightMask;
	
	public bool isBtnTouch;
	
	// Use this for initialization
	public virtual void Start () {
		
		if(gameProperties.DeviceType==2){
			// Leaderboard and alvoLor go to x=-112 and rate and email to x=112, keeping y and z;
			// other device types keep their scene positions.
			int btnPos=-112;

			leaderBoardBtnTrans.localPosition=new Vector3(btnPos,leaderBoardBtnTrans.localPosition.y,leaderBoardBtnTrans.localPosition.z);
			
			alvoLorBtnTrans.localPosition=new Vector3(btnPos,alvoLorBtnTrans.localPosition.y,alvoLorBtnTrans.localPosition.z);
			
			btnPos=112;
			rateBtnTrans.localPosition=new Vector3(btnPos,rateBtnTrans.localPosition.y,rateBtnTrans.localPosition.z);
		
		
			emailBtnTrans.localPosition=new Vector3(btnPos,emailBtnTrans.localPosition.y,emailBtnTrans.localPosition.z);
			
			
		}else if(gameProperties.DeviceType==3){
			int btnPos=-120;

			leaderBoardBtnTrans.localPosition=new Vector3(btnPos,leaderBoardBtnTrans.localPosition.y,leaderBoardBtnTrans.localPosition.z);
			
			alvoLorBtnTrans.localPosition=new Vector3(btnPos,alvoLorBtnTrans.localPosition.y,alvoLorBtnTrans.localPosition.z);
			
			btnPos=120;
			rateBtnTrans.localPosition=new Vector3(btnPos,rateBtnTrans.localPosition.y,rateBtnTrans.localPosition.z);
		
		
			emailBtnTrans.localPosition=new Vector3(btnPos,emailBtnTrans.localPosition.y,emailBtnTrans.localPosition.z);
		}
		
		if(gameProperties.isTorchable){
			if(!gameProperties.isTorchEnable){
				// The mask is shown while the torch is off and hidden while it is on, the same
				// mapping SetTorch uses.
				flashLightMask.SetActiveRecursively(true);
			}else{
				flashLightMask.SetActiveRecursively(false);
			}
		}else{
			Destroy(flashLightBtn);
		}
			
		// If no object carries the tag, the lookup yields null and GetComponent throws.
		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		// Scales between 1.0 and 1.2 with ping-pong, so it keeps pulsing.
		AnimateScale.Do(startBtn, EZAnimation.ANIM_MODE.FromTo,new Vector3(1.0f,1.0f,1.0f),new Vector3(1.2f, 1.2f, 1.2f),
			EZAnimation.sinusInOut, -0.8f, 1.0f, null, null ).pingPong=true;
		
		isBtnTouch=false;
		
	}
	
	public virtual void StartGame () {
		GC.StartGame();
		isBtnTouch=true;
		Destroy(gameObject);
	}
	
	public virtual void LeaderBoard () {

		if(!isBtnTouch){
			// Placed 20 units lower on z than the menu.
			Instantiate(Resources.Load("Prefabs/leaderboardPanel", typeof(GameObject)),transform.position+new Vector3(0,0,-20),Quaternion.identity);
		}
		
	}
	
	public virtual void SetTorch () {
		if(gameProperties.isTorchEnable){
			// Saves 0 or 1 under IsTorchEnable and updates the in-memory flag.
			PlayerPrefs.SetInt("IsTorchEnable",0);
			gameProperties.isTorchEnable=false;
			flashLightMask.SetActiveRecursively(true);
		}else{
			PlayerPrefs.SetInt("IsTorchEnable",1);
			gameProperties.isTorchEnable=true;
			flashLightMask.SetActiveRecursively(false);
		}
		
	}
	
	public virtual void MoreGameByRT () {
		ChartBoostAndroid.cacheMoreApps();
		ChartBoostAndroid.showMoreApps();
	}
	
	public virtual void Email () {
		Application.OpenURL(gameProperties.email_link);
		
	}
	
	public virtual void Rate () {
		Application.OpenURL(gameProperties.android_rate_link);
	}
	
	public virtual void Main () {

	}
}
