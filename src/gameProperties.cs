/*
 * Holds the game's tuning as static values and each run's counts on a scene object. The static
 * constructor fills a fixed lane sequence for every level. Awake loads the torch setting and the
 * best score from PlayerPrefs. CountHighestRecord raises the best only in memory, and SaveRecord
 * must be called for it to persist.
 */
using UnityEngine;

[System.Serializable]
public class gameProperties : MonoBehaviour {
	//画面の型　1はこのシーンの配置、2と3は他の配置
	public static int DeviceType = 1;
	//一列のネコの数
	public static int normalCatsNumber = 8;
	//列の数
	public static int channelNumer = 3;
	//結果パネルの一行のネコの数
	public static int catNumberInRow = 7;
	//ネコのタイプが変わる倒した数
	public static int catType1BoundNum = 50;
	public static int catType2BoundNum = 100;
	public static int catType3BoundNum = 150;
	public static int catType4BoundNum = 200;
	//特別ステージでネコが移動する速さ（0.1秒で一マス）
	public static float shiftSpeed = 10;
	public static int InitZombieNum = 0;
	public static float InitBackgroundScrollSpeed = 1;
	public static float InitGameTime = 60;
	//エフェクトの回転の角度
	public static float[] randomRotation = new float[] {0, 72, 144, 216, 288};
	//レベルごとのネコの列　9レベル、各250匹と隠れる後ろの1匹
	public static int[][] ChannelInLevel;
	public static bool isTorchable = true;
	public static bool isTorchEnable;
	public static string email_link = "mailto:support@example.com";
	public static string android_rate_link = "market://details?id=com.example.cattap";

	public int zombieNum;
	public int killNum;
	public float backgroundScrollSpeed = InitBackgroundScrollSpeed;
	//最高記録
	public int highestRecord;

	/// <summary>
	/// Each level gets its own fixed seed, so every run sees the same rows. The seed is advanced
	/// and kept to 31 bits, and its high bits taken modulo 3 give a lane from 0 to 2.
	/// </summary>
	static gameProperties () {
		ChannelInLevel = new int[9][];
		for (var level = 0; level < ChannelInLevel.Length; level++) {
			ChannelInLevel[level] = new int[250 + 1];
			var seed = level * 7919 + 1;
			for (var i = 0; i < ChannelInLevel[level].Length; i++) {
				seed = (seed * 1103515245 + 12345) & 0x7fffffff;
				ChannelInLevel[level][i] = (seed >> 16) % 3;
			}
		}
	}

	public virtual void Awake () {
		// A key never saved reads as 0, so a first run starts with the torch off and a best score
		// of 0.
		isTorchEnable = PlayerPrefs.GetInt("IsTorchEnable") == 1;
		highestRecord = PlayerPrefs.GetInt("HighestRecord");
	}

	//倒した数だけでスコアを計算する
	public virtual int GetScore (int killNum) {
		// For example, 37 kills score 3700.
		return killNum * 100;
	}

	public virtual void CountHighestRecord (int score) {
		// An equal score leaves the record unchanged.
		if (score > highestRecord) {
			highestRecord = score;
		}
	}

	public virtual void SaveRecord () {
		PlayerPrefs.SetInt("HighestRecord", highestRecord);
	}
}
