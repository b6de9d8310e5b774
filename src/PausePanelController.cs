/*
 * Runs the end-of-round results panel. Start looks up the game objects by tag and lays out one
 * start slot and one destination slot per kill, then slides the score panel in; that slide's
 * completion callback starts CreateCats repeating every 0.03 seconds. Each tick spawns one running
 * cat, sends it to its destination and raises the score text. After the last kill, FinishCount
 * shows the final score, chains the zombie and menu panel slides, and plays the star reveal. Skip
 * cuts the count short, and Restart and MainMenu hand control back to GameController and destroy
 * the panel.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class PausePanelController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance; Start sets it before CreateArray reads it.
    /// </summary>
    public static Vector3 firstCatOffset;
    public static Vector3 secondCatOffset;
    public static float cellOffsetX = 46;
    /// <summary>
    /// One start position per kill, filled by CreateArray; destPositionArray holds the matching end
    /// points the cats animate to.
    /// </summary>
    public Vector3[] positionArray;
    public Vector3[] destPositionArray;
    
    public static float cellOffsetY = 240;
    public static float cellOffsetX2 = 20;
    public static float cellOffsetY2 = 510;
    
    public static int catNumberInRow = 7;
    /// <summary>
    /// Index of the next cat CreateCats spawns; it is reset to 0 in Start and in FinishCount.
    /// </summary>
    public int createNum = 0;
    public bool isCountFinish = false;
    public gameProperties GP;
    public 
    GameController GC;
    
    public SpriteText scoreText;
    
    /// <summary>
    /// Per-kill share of the total score, which CreateCats multiplies by the cat index so the score
    /// text climbs.
    /// </summary>
    public int tempScoreNum = 0;
    
    public GameObject zombiePanel;
    public GameObject scorePanel;
    public GameObject menuPanel;
    
    public GameObject[] stars;
    public GameObject[] zombie;
    
    public SpriteText menuText;
    public SpriteText restartText;
    
    public AudioClip starClip;
    public AudioClip horayClip;
    
    public virtual void Awake()
    {
        // The loop runs over stars.Length but also indexes zombie, so zombie needs at least as
        // many entries.
        for (int x = 0; x < stars.Length; x++)
        {
            stars[x].SetActiveRecursively(false);
            zombie[x].SetActiveRecursively(false);
        }
    }
    
    public virtual void Start()
    {
        // Must run before CreateArray, which reads GP.killNum to size the arrays.
        GP = GameObject.FindGameObjectWithTag("gameProperties").GetComponent<gameProperties>();
        GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        firstCatOffset = new Vector3(-135,-400,-1);
        secondCatOffset = new Vector3(-50,50,-1);
        isCountFinish = false;
        // The offsets are assigned first because CreateArray adds them into every slot.
        CreateArray();
        createNum = 0;
        SetScorePanel();
    }
    
    public virtual void SetScorePanel()
    {
        // The score panel slides in over half a second, and only its completion callback starts
        // the cat count.
        AnimatePosition.Do(
            scorePanel,
            EZAnimation.ANIM_MODE.To,
            new Vector3(0, 50, -20),
            EZAnimation.sinusOut,
            0.5f,
            0.0f,
            null,
            delegate { StartCreateCatsAndStars(); }
        );
    }
    
    public virtual void StartCreateCatsAndStars()
    {
        // CreateCats then runs every 0.03 s until FinishCount cancels it.
        InvokeRepeating("CreateCats", 0.0f, 0.03f);
        audio.Play();
    }
    
    /// <summary>
    /// The first star and zombie always show; each further pair needs more kills (50, 100, 150,
    /// 200), 0.2 s apart, so both arrays need five entries, and 200 kills swaps the sound to
    /// horayClip.
    /// </summary>
    public virtual IEnumerator ShowStars()
    {
        stars[0].SetActiveRecursively(true);
        zombie[0].SetActiveRecursively(true);
        audio.Stop();
        audio.clip = starClip;
        audio.Play();
        yield return new WaitForSeconds(0.2f);
        if (GP.killNum >= 50) 
        {
            stars[1].SetActiveRecursively(true);
            zombie[1].SetActiveRecursively(true);
            audio.Play();
        }
        yield return new WaitForSeconds(0.2f);
        if (GP.killNum >= 100) 
        {
            stars[2].SetActiveRecursively(true);
            zombie[2].SetActiveRecursively(true);
            audio.Play();
        }
        yield return new WaitForSeconds(0.2f);
        if (GP.killNum >= 150) 
        {
            stars[3].SetActiveRecursively(true);
            zombie[3].SetActiveRecursively(true);
            audio.Play();
        }
        yield return new WaitForSeconds(0.2f);
        if (GP.killNum >= 200) 
        {
            stars[4].SetActiveRecursively(true);
            zombie[4].SetActiveRecursively(true);
            audio.Stop();
            audio.clip = horayClip;
            audio.Play();
        }
    }
    
    public virtual void CreateArray()
    {
        positionArray = new Vector3[GP.killNum];
        destPositionArray = new Vector3[GP.killNum];
        for (int x = 0; x < positionArray.Length; x++)
        {
            // Cells wrap every gameProperties.catNumberInRow, each row one cell below the last;
            // with 7 per row, index 9 sits in column 2 of row 1, 92 right of and 46 below
            // firstCatOffset.
            positionArray[x] = firstCatOffset + new Vector3(x % gameProperties.catNumberInRow * cellOffsetX, -(x / gameProperties.catNumberInRow) * cellOffsetX, 0);
            // Same wrap using cellOffsetX2 from secondCatOffset; index 9 lands at (-50+40, 50-20,
            // -1) = (-10, 30, -1).
            destPositionArray[x] = secondCatOffset + new Vector3(x % gameProperties.catNumberInRow * cellOffsetX2, -(x / gameProperties.catNumberInRow) * cellOffsetX2, 0);
        }
        // A score of 1000 over 8 kills gives a per-kill value of 125; with zero kills the division
        // is skipped.
        if (GP.killNum != 0) tempScoreNum = UnityScript.Lang.UnityBuiltins.parseInt(GP.GetScore(GP.killNum) / GP.killNum);
        else tempScoreNum = 0;
    }
    
    public virtual void CreateCats()
    {
        // With no kills no cat is spawned, and the first tick ends the count.
        if (GP.killNum != 0) 
        {
            var cat = (GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/normalCat", typeof(GameObject)), positionArray[createNum], Quaternion.identity);
            cat.transform.parent = this.transform;
            // The cat index picks the animation by the gameProperties bounds, checked in ascending
            // order, so the first bound the index is below wins.
            if (createNum < gameProperties.catType1BoundNum)
            {
                cat.GetComponent<PackedSprite>().PlayAnim("run_cat1");
            }
            else if (createNum < gameProperties.catType2BoundNum)
            {
                cat.GetComponent<PackedSprite>().PlayAnim("run_cat2");
            }
            else if (createNum < gameProperties.catType3BoundNum)
            {
                cat.GetComponent<PackedSprite>().PlayAnim("run_cat3");
            }
            else if (createNum < gameProperties.catType4BoundNum)
            {
                cat.GetComponent<PackedSprite>().PlayAnim("run_cat4");
            }
            else
            {
                cat.GetComponent<PackedSprite>().PlayAnim("run_cat5");
            }
            
            AnimatePosition.Do(
                                cat,
                                EZAnimation.ANIM_MODE.To,
                                destPositionArray[createNum],
                                EZAnimation.sinusOut,
                                0.5f,
                                0.0f,
                                null,
                                null
            );
            // The last slot gets its cat but no count step. With 3 kills, ticks 0 and 1 show 0 and
            // tempScoreNum, and tick 2 calls FinishCount, which writes the exact total instead of
            // a product.
            if (createNum < positionArray.Length -1 ) 
            {
                scoreText.Text = (tempScoreNum * createNum).ToString();
                createNum++;
            }
            else
            {
                FinishCount();
            }
        }
        else
        {
            FinishCount();
        }
    }
    
    public virtual void FinishCount()
    {
        createNum = 0;
        isCountFinish = true;
        // Writes GP.GetScore directly, so any rounding in tempScoreNum never shows in the final
        // number.
        scoreText.Text = GP.GetScore(GP.killNum).ToString();
        // MoveOutZombie chains to MoveOutMenuPanel through its completion callback.
        MoveOutZombie();
        // Stops the counting sound before ShowStars swaps in starClip.
        audio.Stop();
        StartCoroutine(ShowStars());
        // Also reached from Skip, where the invoke has already been cancelled.
        CancelInvoke("CreateCats");
    }
    
    public virtual void MoveOutZombie()
    {
        AnimatePosition.Do(
            zombiePanel,
            EZAnimation.ANIM_MODE.To,
            new Vector3(0, 75, 20),
            EZAnimation.sinusOut,
            0.5f,
            0.0f,
            null,
            delegate { MoveOutMenuPanel(); }
        );
    }
    
    public virtual void MoveOutMenuPanel()
    {
        AnimatePosition.Do(
            menuPanel,
            EZAnimation.ANIM_MODE.To,
            new Vector3(0, -100, -15),
            EZAnimation.sinusOut,
            0.5f,
            0.0f,
            null,
            null
        );
    }

    public virtual void Restart()
    {
        // GameController takes over before this panel's GameObject is destroyed.
        GC.StartGame();
        System.GC.Collect();
        UnityEngine.Object.Destroy(gameObject);
    }
    
    public virtual void MainMenu()
    {
        GC.OpenGameMenu();
        System.GC.Collect();
        UnityEngine.Object.Destroy(gameObject);
    }
    
    
    public virtual void Skip()
    {
        if (IsInvoking("CreateCats")) CancelInvoke("CreateCats");
        // This is the same test CreateCats uses to keep counting; with zero kills it reads 0 < -1,
        // so no heads are made. Unlike the running cats, the heads are not parented to the panel.
        if (createNum < positionArray.Length -1 )
        {
            // Each kill gets a head of its own type at its own position.
            for (int x = 0; x < positionArray.Length; x++)
            {
            if (x < gameProperties.catType1BoundNum)
                {
                    UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/catHead1", typeof(GameObject)), positionArray[x], Quaternion.identity);
                }
                else if (x < gameProperties.catType2BoundNum)
                {
                    UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/catHead2", typeof(GameObject)), positionArray[x], Quaternion.identity);
                }
                else
                {
                    UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/catHead3", typeof(GameObject)), positionArray[x], Quaternion.identity);
                }
            }
        }
        // Then the count ends as CreateCats ends it: the final score, the panels and the stars.
        FinishCount();
    }
}
