/*
 * Runs one round of a lane-tapping game: a column of cat sprites under catPanel is spread over
 * three lanes, and a tap on the lane collider that matches the lowest cat scores a hit. A hit
 * moves the panel down one cell and sends that cat back to the top with the next lane from a level
 * table, while a wrong lane costs a point and blocks taps for a moment. Start sets sizes and opens
 * the menu, and StartGame builds the round with InitSetting, then runs a countdown that unpauses
 * it. Update scrolls the background, reads touches, finishes panel moves and runs the timer, which
 * starts special mode at ten seconds left and ends the round at zero. currentCatNum, channelIndex
 * and GP.killNum are shared by these methods and choose the next target, its lane, its face and
 * the milestone prefabs.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GameController : MonoBehaviour {
	//全体のScrollバーの背景
	public Transform[] background;
	[NonSerialized]
	public static float backgroundMoveTrigerLength;
	public Transform mainCameraTrans;
	//全体で動くべき長さ
	[NonSerialized]
	public static float screenLength;
	/// <summary>
	/// Divided by gameProperties.channelNumer in Start to give cellWidth.
	/// </summary>
	[NonSerialized]
	public static float screenWidth;
	[NonSerialized]
	public static float cellBackgroundLength;
	//全体のScrollバーの背景動く為の値
	public float scrollOffset = 0f;
	/// <summary>
	/// ScrollBackground shifts the texture offset of this renderer's material every frame.
	/// </summary>
	public Renderer backgroundRenderer;
	/// <summary>
	/// True from InitSetting until the last countdown step, and it makes ScrollBackground take 0.5
	/// off the scroll speed.
	/// </summary>
	public bool isBackgroundBegin = false;


	//現在のネコの数
	public int currentCatNum;
	//全部ネコの配列
	public Transform[] normalCats;
	//ネコの色
	public int[] normalCatsChannel;
	//今の列
	public int channelIndex;
	//全部ネコを納める空のオブジェクト
	public Transform catPanel;
	//ネコの広益
	public float cellLength;
	//ネコの幅
	public float cellWidth;
	//ネコが動いてるかどうかのbool
	public bool isMovingCat = false;
	//Failedの時のネコの動きのリール
	public bool isFailingCat = false;
	//ネコが移動してる時目的地
	public Vector3 destPosition;
	//ネコが移動してる時の始めから目的地のポイント
	public Vector3 startPosition;
	//Catが移動する時間
	public float startTime;
 

	//特別ステージのネコの数
	public Transform[] specialCats;

	//特別ステージモードかのbool
	public bool isSpecialMode = false;
	//特別モードのネコをUpdateで設定する為のBool
	public bool isSpecialModeSet = false;
	//薬以外の最後ネコの設定のbool
	public bool isLastCats = false;

	//ネコの血の配列
	public GameObject[] bloods;
	//ネコのクラッシュエフェクトの配列
	public GameObject[] crashCats;
	//銃弾の後の配列
	public GameObject[] bulletHoles;
	//クラッシュエフェクトの対応する敵の画像のタイプ
	public int hitCatType;

	//game properties
	public gameProperties GP;
	//ネコのプレファブ
	public GameObject normalCatPref;
	//特別ネコのプレファブ
	public GameObject specialCatPref;
	//タッチの判定用
	public Collider[] aimsCollider;
	/// <summary>
	/// Scratch values that touchDetect overwrites for each touch and collider it checks.
	/// </summary>
	public Touch touch;
	public Ray ray;
	public RaycastHit hit;
	public bool isTouchHold = false;


	//Timerのテキスト
	public SpriteText timerText;
	//ゲームのタイマー
	public float gameTimer;
	/// <summary>
	/// Starts true, so Update neither reads touches nor runs the timer until StartCountNum's last
	/// step clears it.
	/// </summary>
	public bool isGamePause = true;
	//何番目のレベル
	public int levelNumber;
	//課題のテキスト
	public SpriteText killText;
	//数秒が表示
	public int countNum;
	//ネコの口のアニメーション
	public Animation[] mouthAnim;
	//特別ステージのの時の大きな口の絵
	public Renderer bigMouthRenderer;
	//普段のステージの時の口のレンダー
	public Renderer[] mouthRenderer;
	//ランダムのBlood prefabのindex
	public int randomRotationIndex;
	
	
	/// <summary>
	/// Round-robin index into bloods, advanced by CreateBlood.
	/// </summary>
	public int tempBloodType;
	
	public AudioSource failedAudio;

	//照準用prefab
	public GameObject aim;
	public GameObject aimLeft;
	public GameObject aimRight;
	/// <summary>
	/// Aim positions for lanes 0, 1 and 2, filled in Start; lane numbers index this array directly.
	/// </summary>
	public Vector3[] aimPositions;

	/// <summary>
	/// Round-robin index into bulletHoles, advanced by CreateBulletHole.
	/// </summary>
	public int tempBulletHoleType;

	public Transform pauseBtnTrans;
	public Transform scoreTrans;

	public Camera backgroundCamera;

	/// <summary>
	/// Hidden while the menu and game-over panels are up, and shown again by InitSetting.
	/// </summary>
	public GameObject frontObjects;

	public float currentPitch;
	public float tempPitch;

	void Start () {
		// デバイスの型によって、必要な部分だけ或いは全部を変える。
		if  (gameProperties.DeviceType == 2)
		{
			// DeviceType 2 and 3 each get their own camera size and HUD x positions, and any other
			// value keeps the scene's settings.
			backgroundCamera.orthographicSize = 284;
			pauseBtnTrans.localPosition = new Vector3(-112, pauseBtnTrans.localPosition.y, pauseBtnTrans.localPosition.z);
			scoreTrans.localPosition = new Vector3(106, scoreTrans.localPosition.y, scoreTrans.localPosition.z);
		}
		else if(gameProperties.DeviceType == 3) 
		{
			backgroundCamera.orthographicSize = 266;
			pauseBtnTrans.localPosition = new Vector3(-120, pauseBtnTrans.localPosition.y, pauseBtnTrans.localPosition.z);
			scoreTrans.localPosition = new Vector3(102, scoreTrans.localPosition.y, scoreTrans.localPosition.z);
		}

		//Setting the variables
		screenLength = 680;
		screenWidth = 246;
		// For example, with normalCatsNumber 8 the rows are 680 / 8 = 85 units apart.
		cellLength = screenLength / gameProperties.normalCatsNumber;
		// For example, with 3 lanes each lane is 246 / 3 = 82 units wide.
		cellWidth = screenWidth / gameProperties.channelNumer;
		backgroundMoveTrigerLength = 3f;
		cellBackgroundLength = 4f;
		isBackgroundBegin = false;
		aimPositions = new Vector3[3];
		aimPositions[0] = new Vector3(-95f, -140f, -120f);
		aimPositions[1] = new Vector3(0f, -140f, -120f);
		aimPositions[2] = new Vector3(95f, -140f, -120f);
		// GP must be found here because ScrollBackground reads it on the first Update. The music
		// stays stopped until the countdown ends.
		GP = GameObject.FindGameObjectWithTag("gameProperties").GetComponent<gameProperties>();	GetComponent<AudioSource>().Stop();
		OpenGameMenu();
	}
	
	/// <summary>
	/// Pauses play and puts the menu prefab in front of the scene with the HUD hidden. Only
	/// StartCountNum and ResumeGame clear the pause.
	/// </summary>
	public virtual void OpenGameMenu () {
		isGamePause = true;
		isBackgroundBegin = false;
		Instantiate(Resources.Load("Prefabs/MainMenuPanel",typeof(GameObject)),new Vector3(0,0,-300),Quaternion.identity);
		frontObjects.SetActiveRecursively(false);
        ChartBoostAndroid.showInterstitial(null);
	}
	
	/// <summary>
	/// Opens the pause panel when the app is paused during play, and does nothing if play is
	/// already paused.
	/// </summary>
	void OnApplicationPause() {
		if (!isGamePause)
		PauseGame();
	}

    void OnApplicationResume()
    {
      if (isGamePause)
        ChartBoostAndroid.showInterstitial(null);
    }
	// Update is called once per frame
	void Update () {
		// Runs before the pause check, so the background keeps scrolling while paused.
		ScrollBackground();
		if (!isGamePause) {
			touchDetect();
			if (isMovingCat) {
				//猫を移動するのは早ければ
				if (isSpecialMode) {
					// In special mode the panel glides, and the Lerp factor reaches 1 after 1 /
					// shiftSpeed seconds. The next frame finds y no longer above the target, snaps
					// it and ends the move.
					if(catPanel.position.y > destPosition.y)
					{
						catPanel.position = Vector3.Lerp(startPosition,destPosition,(Time.time - startTime) * gameProperties.shiftSpeed);
					}
					else
					{
						catPanel.position = new Vector3(catPanel.position.x,destPosition.y,catPanel.position.z);
						isMovingCat = false; //移動完了
					}
				}
				else
				{
					// Outside special mode the move finishes in the same frame it starts.
					catPanel.position = new Vector3(catPanel.position.x,destPosition.y,catPanel.position.z);
					isMovingCat = false;
				}
			}

			if (gameTimer > 0) {
				gameTimer -= Time.deltaTime;
				// StartSpecial runs once per round at ten seconds or less, because
				// isSpecialModeSet blocks repeats until InitSetting clears it.
				if (gameTimer <= 10 && isSpecialModeSet == false) {
					isSpecialModeSet = true;
					StartSpecial();
				}
			} else {
				// GameOver sets isGamePause, so this branch runs only once.
				gameTimer = 0; 
				GameOver();
			}	timerText.Text = UnityScript.Lang.UnityBuiltins.parseInt(gameTimer).ToString();
		}
	}

	/// <summary>
	/// InitSetting leaves the game paused, and the countdown started here is what unpauses it.
	/// </summary>
	public virtual void StartGame() {
		InitSetting();
		countNum = 0;
		StartCountNum(); 
	}
	/// <summary>
	/// Calls itself by name through Invoke one second apart, moving countNum through 0 to 4 and
	/// spawning a prefab at each of the first four steps. Step 4 restarts the music and unpauses.
	/// countNum must be 0 on entry, and renaming the method breaks the chain.
	/// </summary>
	public virtual void StartCountNum() {
		if (countNum == 0) {
			Instantiate(Resources.Load("Prefabs/startCountNum3",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 1;
			Invoke("StartCountNum",1);
		} else if (countNum == 1) {
			Instantiate(Resources.Load("Prefabs/startCountNum2",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 2;
			Invoke("StartCountNum",1);
		} else if (countNum == 2) {
			Instantiate(Resources.Load("Prefabs/startCountNum1",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 3;
			Invoke("StartCountNum",1);
		} else if (countNum == 3) {
			Instantiate(Resources.Load("Prefabs/startCountNum4",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 4;
			Invoke("StartCountNum",1);
		} else if (countNum == 4) {
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().Play();
			countNum = 0;
			// Scrolling returns to full speed when play begins.
			isBackgroundBegin = false;
			isGamePause = false;
		} else {
			
		}
	}
	/// <summary>
	/// Works like StartCountNum and shares countNum with it, but its last step enters SpecialMode
	/// instead of unpausing. Invoke does not look at isGamePause, so the chain carries on under the
	/// pause panel.
	/// </summary>
	public virtual void FinalCountNum() {
		if (countNum == 0) {
			Instantiate(Resources.Load("Prefabs/finalCountNum3",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 1;
			Invoke("FinalCountNum",1);
		} else if (countNum == 1) {
			Instantiate(Resources.Load("Prefabs/finalCountNum2",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 2;
			Invoke("FinalCountNum",1);
		} else if (countNum == 2) {
			Instantiate(Resources.Load("Prefabs/finalCountNum1",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 3;
			Invoke("FinalCountNum",1);
		} else if (countNum == 3) {
			Instantiate(Resources.Load("Prefabs/finalCountNum4",typeof(GameObject)),new Vector3(0,80,-20),Quaternion.identity);
			countNum = 4;
			Invoke("FinalCountNum",1);
		} else if (countNum == 4) {
			countNum = 0;
			SpecialMode();
		} else {
			
		}
	}
	
	public virtual void PauseGame() {
		// The guard stops a second call from spawning a second panel.
		if (!isGamePause) {
			GetComponent<AudioSource>().Pause();
			isGamePause = true;
			isBackgroundBegin = false;
			Instantiate(Resources.Load("Prefabs/PausePanel",typeof(GameObject)),new Vector3(0,0,-100),Quaternion.identity);
		}
	}

	/// <summary>
	/// PauseInGameController calls this when its panel is dismissed.
	/// </summary>
	public virtual void ResumeGame() {
		GetComponent<AudioSource>().Play();
		isGamePause = false;
	}


	public virtual void StartSpecial () {
		// countNum is reset so that FinalCountNum starts at its first step.
		countNum = 0;
		FinalCountNum();
	}
	

	//タッチの判定
	public virtual void touchDetect() {
		if (Input.touchCount>0) {
			// Normal mode reads only the first touch and only on the frame it begins, so one tap
			// is one shot.
			if (!isSpecialMode) {
				touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began) {	
					ray = Camera.main.ScreenPointToRay(touch.position);
					// A ray that passes through more than one collider calls OnTouch once for
					// each.
					for (var i = 0; i < aimsCollider.Length; i++) {
						if (aimsCollider[i].Raycast(ray,out hit,Mathf.Infinity)) {
							OnTouch(i);
							
						}
					}
				}
			} else {
				// Special mode checks every finger on every frame it is down. OnTouch's
				// isMovingCat guard allows one hit per completed panel glide.
				for(var n = 0; n < Input.touchCount; n++) {
					touch = Input.GetTouch(n);
					if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
						
						ray = Camera.main.ScreenPointToRay(touch.position);
						for (var i = 0; i < aimsCollider.Length; i++) {
							if (aimsCollider[i].Raycast(ray,out hit,Mathf.Infinity)) {
								OnTouch(i);
								
							}
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// The score is saved before the panel appears. After the active normalCat objects are
	/// destroyed, normalCats keeps its destroyed references until InitSetting rebuilds it.
	/// </summary>
	public virtual void GameOver() {
		GetComponent<AudioSource>().Stop();
		isGamePause = true;
		SaveGameData();
		Instantiate(Resources.Load("Prefabs/GameOverPanel",typeof(GameObject)),new Vector3(0,0,-300),Quaternion.identity);
		frontObjects.SetActiveRecursively(false);
		var normalCatArray = GameObject.FindGameObjectsWithTag("normalCat");
		if (normalCatArray != null) {
			for(var i = 0; i < normalCatArray.Length; i++) {
				Destroy(normalCatArray[i]);
			}
		}
	}
	
	/// <summary>
	/// The score is computed from killNum, offered to the high-score check, then stored.
	/// </summary>
	public virtual void SaveGameData () {
		GP.CountHighestRecord(GP.GetScore(GP.killNum));
		GP.SaveRecord();
	}



	public virtual void ScrollBackground() {
		//ゲーム中の背景のスクロール
		if (!isBackgroundBegin) {
			if(isMovingCat) {
				// With backgroundScrollSpeed 1 and 0.02 s frames, the offset changes by -0.02 when
				// idle, -0.014 during a cat move and -0.01 during the intro.
				scrollOffset = -Time.deltaTime * (GP.backgroundScrollSpeed - 0.3f);
			} else {
				scrollOffset = -Time.deltaTime * (GP.backgroundScrollSpeed);
			}
		} else {
			scrollOffset = -Time.deltaTime * (GP.backgroundScrollSpeed - 0.5f);
		}
		// The offset builds up frame by frame on this renderer's own material instance.
		backgroundRenderer.material.mainTextureOffset = backgroundRenderer.material.mainTextureOffset + new Vector2(0, scrollOffset);
	}


	/// <summary>
	/// Resets counters and mouths, rebuilds the cat column for a random level, slides the panel in
	/// and leaves play paused for the countdown.
	/// </summary>
	public virtual void InitSetting () {
		GP.zombieNum = gameProperties.InitZombieNum;
		GP.killNum = 0;
		channelIndex = 0;
		//scrollのスドとの初期化
		GP.backgroundScrollSpeed = gameProperties.InitBackgroundScrollSpeed;
		
		//大きい口を無効にして、普段の口を有効にする
		bigMouthRenderer.enabled = false;
		mouthRenderer[0].enabled = true;
		mouthRenderer[1].enabled = true;
		mouthRenderer[2].enabled = true;
		gameTimer = gameProperties.InitGameTime;


		// These arrays are rebuilt every round, so old cat Transforms must be destroyed below
		// before new ones fill them.
		// The last cats that CheckAndChangeCat hid are inactive, and the tag search skips them.
		if (normalCats != null) {
			for (var i = 0; i < normalCats.Length; i++) {
				if (normalCats[i] != null) Destroy(normalCats[i].gameObject);
			}
		}
		// The arrays are sized by normalCatsNumber, and normalCats works as a ring that
		// currentCatNum walks.
		normalCats = new Transform[gameProperties.normalCatsNumber];
		normalCatsChannel = new int[gameProperties.normalCatsNumber];
		specialCats = new Transform[gameProperties.normalCatsNumber];
	
		currentCatNum = 0;
		hitCatType = 0;
		isTouchHold = false;
		//levelsetting
		levelNumber = UnityEngine.Random.Range(0,9);

		var normalCatArray = GameObject.FindGameObjectsWithTag("normalCat");
		if (normalCatArray != null) {
			for(var i = 0; i < normalCatArray.Length; i++) {
				Destroy(normalCatArray[i]);
			}
		}
		for (var i = 0; i < normalCats.Length; i++) {
			// Cat i takes the i-th table lane and sits i cells up. With cellWidth 82 and
			// cellLength 85, lane 2 for cat 3 gives the offset (164, 255, -1).
			normalCatsChannel[i] = gameProperties.ChannelInLevel[levelNumber][i];
			var toPos = new Vector3(normalCatsChannel[i] * cellWidth,i * cellLength,-1);

			var cat = Instantiate(normalCatPref, catPanel.position + toPos,Quaternion.Euler(-65,0,0)) as GameObject;
			normalCats[i] = cat.transform;
			normalCats[i].parent = catPanel;
			// Alpha starts at 0 so that NormalCatAppear can fade the cats in.
			normalCats[i].renderer.material.color = new Color(0.5f,0.5f,0.5f,0);

		}

		// The first normalCatsNumber table entries are already placed, so recycling goes on from
		// the next one.
		channelIndex = gameProperties.normalCatsNumber;	
		catPanel.transform.localPosition = new Vector3(720,-200,0);
		isBackgroundBegin = true;
		AnimatePosition.Do(catPanel.gameObject, EZAnimation.ANIM_MODE.By,catPanel.position + new Vector3(0,480,0), catPanel.position, EZAnimation.sinusIn, 3.5f, 0, null, null);


		NormalCatAppear();

		isMovingCat = false;
		isSpecialMode = false;
		isSpecialModeSet = false;

		// Play stays paused until StartCountNum's last step.
		isGamePause = true;
		
		
		isLastCats = false;
		frontObjects.SetActiveRecursively(true);
		CheckAndSetAim();

		// The side aims appear only in SpecialMode. The main aim fades in over 0.5 s after a 3.5 s
		// delay, which matches the slide-in.
		aimLeft.active = false;
		aimRight.active = false;
		aim.renderer.material.color = new Color(0.5f,0.5f,0.5f,0);
		FadeMaterial.Do(aim.renderer.material, EZAnimation.ANIM_MODE.By,new Color(0.5f,0.5f,0.5f,0),new Color(0.5f,0.5f,0.5f,1), EZAnimation.sinusOut, 0.5f, 3.5f, null, null);
	}
	
	
	//最初タイトルを見えるようにアニメーションをする
	public virtual void NormalCatAppear() {
		// Each cat fades in over 2 s after a 2 s delay.
		for (var i = 0; i < normalCats.Length; i++) {
			FadeMaterial.Do(normalCats[i].renderer.material, EZAnimation.ANIM_MODE.By,new Color(0.5f,0.5f,0.5f,0),new Color(0.5f,0.5f,0.5f,1), EZAnimation.sinusOut, 2, 2, null, null);
		}
	}



	//特別ステージ開始　口の形とかを大きくする
	public virtual void SpecialMode() {
		// Swaps the three lane mouths for the big mouth and shows the side aims. From now on
		// OnTouch counts any lane as a hit and touchDetect accepts held touches.
		AnimateScale.Do(bigMouthRenderer.gameObject, EZAnimation.ANIM_MODE.By,new Vector3(0.2f,1.2f,1), new Vector3(1,1,1), EZAnimation.sinusOut, 0.5f, 0, null, null);
		
		bigMouthRenderer.enabled =true; mouthRenderer[0].enabled = false; mouthRenderer[1].enabled = false; mouthRenderer[2].enabled = false; isSpecialMode = true; aimLeft.active = true; aimRight.active = true;

		aim.transform.position = aimPositions[1];
		
	}
	
	//照準の判定
	public virtual void OnTouch(int channel) {
		// isTouchHold is set by FailedHold for half a second after a miss, so a tap in that moment
		// is ignored.
		if (!isMovingCat && !isGamePause && !isTouchHold) {
			if (!isSpecialMode) {
				// A hit requires the tapped lane to equal the lane of the lowest cat.
				if (channel == normalCatsChannel[currentCatNum]) {
					Score ();
					MoveCats(channel);
				} else {
					Failed(channel);
				}
			} else {
				Score();
				// Any lane scores here, and the cat's own lane is passed on so the blood lands on
				// the cat.
				MoveCats(normalCatsChannel[currentCatNum]);
				
			}
			// A bullet hole is left on the tapped lane for hits and misses alike.
			CreateBulletHole(channel); 
		}
	}

	//銃弾の後を作るには
	public virtual void CreateBulletHole(int channel) {
		// Spawns the current variant and then steps in order, so three holes give types 0, 1, 2,
		// 0. An empty array spawns nothing and keeps the index at 0.
		if (tempBulletHoleType < bulletHoles.Length)
		{
			Instantiate(bulletHoles[tempBulletHoleType],aimPositions[channel] + new Vector3(0,0,2), Quaternion.Euler(GetRotation()));
		}
		if (tempBulletHoleType < bulletHoles.Length - 1)
		{
			tempBulletHoleType ++;
		}
		else 
		{
			tempBulletHoleType = 0;
		}
	}
	/// <summary>
	/// Records a one-cell downward move for Update to play, then recycles the hit cat to the top
	/// with the next table lane.
	/// </summary>
	public virtual void MoveCats(int channel) {
		//移動するネコの目的地をセットする
		destPosition = new Vector3(catPanel.position.x, catPanel.position.y - cellLength,catPanel.position.z);
		//始めところをセットする
		startPosition = catPanel.position;
		//今の時間をセットする
		startTime = Time.time;
		//動いているネコもtureにする


		
		isMovingCat = true;
		CreateBlood(channel);

		normalCatsChannel[currentCatNum] = gameProperties.ChannelInLevel[levelNumber][channelIndex];
		// Moving up by screenLength, which is N cells, puts cat 0 at 680, one cell above cat N-1
		// at 595 when N is 8.
		normalCats[currentCatNum].localPosition = new Vector3(normalCats[currentCatNum].localPosition.x,normalCats[currentCatNum].localPosition.y + screenLength,normalCats[currentCatNum].localPosition.z);
		normalCats[currentCatNum].localPosition = new Vector3(normalCatsChannel[currentCatNum] * cellWidth, normalCats[currentCatNum].localPosition.y,normalCats[currentCatNum].localPosition.z);
		// CheckAndChangeCat reads channelIndex before it advances, so the face matches the entry
		// just assigned.
		CheckAndChangeCat();
		//最後ネコは上げられたら
		if (currentCatNum >= normalCats.Length - 1) {
			currentCatNum = 0;
		} else {
			currentCatNum ++;
		}

		// After the last table entry channelIndex wraps to 0, so the lane pattern repeats.
		if (channelIndex >= gameProperties.ChannelInLevel[levelNumber].Length - 1) {
			channelIndex = 0;
		} else {
			channelIndex ++;
		}
		if (!isSpecialMode) {
			// In special mode the aim stays at the center.
			CheckAndSetAim();
		}
	}




	//次番のネコの列に照準を移動する。
	public virtual void CheckAndSetAim() {
		// Needs normalCatsChannel values from 0 to 2, the range of aimPositions.
		aim.transform.position = aimPositions[normalCatsChannel[currentCatNum]];
	}

	//顔タイプを変更か　マーク付けるかどうか確認
	public virtual void CheckAndChangeCat() {
		Debug.Log("channelIndex = " + channelIndex);
		// Each bound opens a window of normalCatsNumber entries: with bound 40 and 8 cats, indices
		// 39 to 46 play run_cat2. Where windows overlap the later check runs last, so its
		// animation is the one that plays.
		if (channelIndex >= gameProperties.catType1BoundNum - 1 && channelIndex < gameProperties.catType1BoundNum + gameProperties.normalCatsNumber - 1) {
			normalCats[currentCatNum].GetComponent<PackedSprite>().PlayAnim("run_cat2");
		}
		if (channelIndex >= gameProperties.catType2BoundNum - 1 && channelIndex < gameProperties.catType2BoundNum + gameProperties.normalCatsNumber - 1) {
			normalCats[currentCatNum].GetComponent<PackedSprite>().PlayAnim("run_cat3");
		}
		if (channelIndex >= gameProperties.catType3BoundNum - 1 && channelIndex < gameProperties.catType3BoundNum + gameProperties.normalCatsNumber - 1) {
			normalCats[currentCatNum].GetComponent<PackedSprite>().PlayAnim("run_cat4");
		}
		if (channelIndex >= gameProperties.catType4BoundNum - 1 && channelIndex < gameProperties.catType4BoundNum + gameProperties.normalCatsNumber - 1) {
			normalCats[currentCatNum].GetComponent<PackedSprite>().PlayAnim("run_cat5");
		}
		// From entry 250 on, the cats after the 250th are hidden so the last cats run out as the
		// 250-kill end nears.
		if (channelIndex >= 250) {
			isLastCats = true;
		}
		// InitSetting clears isLastCats for the next round.
		if (isLastCats)
			normalCats[currentCatNum].gameObject.SetActiveRecursively(false);
		
	}

	//ダメージを与えるとネコの血の作るには
	public virtual GameObject CreateBlood(int channel) {
		// Advances tempBloodType round robin like CreateBulletHole, and the return value is always
		// null.
		if (tempBloodType < bloods.Length)
		{
			//ダメージをするネコを
			Instantiate(bloods[tempBloodType],aimPositions[channel] + new Vector3(0,0,1), Quaternion.Euler(GetRotation()));
			// CheckAndShowKill raises hitCatType up to 4, so crashCats needs entries 0 to 4.
			Instantiate(crashCats[hitCatType], aimPositions[channel] + new Vector3(0,0,0), Quaternion.Euler(GetRotation()));
		}
		if (tempBloodType < bloods.Length - 1)
		{
			tempBloodType ++;
		}
		else 
		{
			tempBloodType = 0;
		}
		return null;
	}
	public virtual Vector3 GetRotation(){
		// Each call takes the next table angle and wraps, so blood, crash sprite and bullet hole
		// each use a different step.
		var rotation = new Vector3(0,0,gameProperties.randomRotation[randomRotationIndex]);
		if (randomRotationIndex < gameProperties.randomRotation.Length - 1) {
			randomRotationIndex ++;
		} else {
			randomRotationIndex = 0;
		}
		return rotation;
	}
	//叫ぶされてきた猫は表彰したら　課題を更新する
	public virtual void Score() {
		GP.zombieNum ++;
		// zombieNum rises on every hit, but killNum stops at 250, so each milestone fires only
		// once.
		if (GP.killNum < 250) {
			GP.killNum ++;
			StartCoroutine(CheckAndShowKill(GP.killNum));
		}
	}
	
	/// <summary>
	/// Runs as a coroutine so that the 250 case can wait after pausing, and the other cases finish
	/// at once.
	/// </summary>
	public virtual IEnumerator CheckAndShowKill(int killNum) {
		if (killNum == 50)
		{
			Instantiate(Resources.Load("Prefabs/50killPrefab",typeof(GameObject)),new Vector3(0,80,-25),Quaternion.identity);
			hitCatType = 1;
			} else if (killNum == 100) {
				Instantiate(Resources.Load("Prefabs/100killPrefab",typeof(GameObject)),new Vector3(0,80,-25),Quaternion.identity);
				hitCatType = 2;
				} else if (killNum == 150) {
					Instantiate(Resources.Load("Prefabs/150killPrefab",typeof(GameObject)),new Vector3(0,80,-25),Quaternion.identity);
					hitCatType = 3;
					} else if (killNum == 200) {
						Instantiate(Resources.Load("Prefabs/200killPrefab",typeof(GameObject)),new Vector3(0,80,-25),Quaternion.identity);
						hitCatType = 4;
						} else if (killNum == 250) {
							Instantiate(Resources.Load("Prefabs/250killPrefab",typeof(GameObject)),new Vector3(0,80,-25),Quaternion.identity);
							// Pausing first stops the timer and OnTouch during the half-second
							// wait.
							isGamePause = true;
							//0.5秒に阿待させてから終了させる
							yield return new WaitForSeconds(0.5f);
							GameOver();
						}
	}
	//間違ったした時に
	public virtual void Failed(int channel) {
		// A miss lowers zombieNum and leaves killNum unchanged.
		GP.zombieNum --;
		
		isFailingCat = true;
		
		PlayFailedAnim(channel);
		FailedHold();
	}
	//失敗したら一瞬に打てないようにする。
	public virtual void FailedHold() {
		isTouchHold = true;
		// EndFailedHold is called by name, so renaming it leaves taps blocked.
		Invoke("EndFailedHold",0.5f);
	}

	public virtual void EndFailedHold() {
		isTouchHold = false;
	}
	
	//失敗のアニメーションをプレイする。  mouthAnimationで
	public virtual void PlayFailedAnim(int channel) {
		// Lanes outside 0 to 2 play nothing.
		switch (channel) {
		case 0:
			mouthAnim[0].Play("missBite");
			break;
		case 1:
			mouthAnim[1].Play("missBite");
			break;
		case 2:
			mouthAnim[2].Play("missBite");
			break;
		default:
			break;
		}
	}

	public virtual void Main() {}
}
